/*
 * Exercises the game's local notification scheduling through the Android notification center. Each
 * test clears scheduled notifications, boots to the main scene, drives a manager or the app focus,
 * and then reads back which notification ids are scheduled and how many seconds away they fire.
 * Fire times are checked inside narrow windows, usually ten seconds below the expected delay, to
 * absorb the time that passes between scheduling and reading DateTime.Now. The last test uses
 * reflection to match every notification payload type against the id and profile constants its
 * name points to.
 */
using System;
using System.Linq;
using com.calnero.notification;
using Unity.Notifications.Android;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class NotificationTests
    {
        /// <summary>Boots with the device's scheduled notifications cleared.</summary>
        private static GameRun Boot()
        {
            // Clearing first means every FiresIn lookup sees only what this run scheduled, not
            // leftovers from an earlier test.
            AndroidNotificationCenter.CancelAllNotifications();
            var run = new GameRun().ToMainScene().FinishCutscene();
            run.Frames(2);
            return run;
        }

        /// <summary>Seconds from now until the scheduled notification fires; null when none is scheduled.</summary>
        private static double? FiresIn(int id)
        {
            // Fire time minus now is positive for future notices. For example, a notice scheduled
            // an hour ahead and read right away gives just under 3600, which is why the assertions
            // accept 3590 to 3600.
            return AndroidNotificationCenter.Scheduled.TryGetValue(id, out var data) ? (data.Notification.FireTime - DateTime.Now).TotalSeconds : (double?)null;
        }

        [Fact]
        public void TheDailyGiftSchedulesItsReadyAndForgottenNotices()
        {
            var run = Boot();
            Project<MockScoreManager>().SetLevelCheat(5);
            Project<DailyGiftManager>().DeleteTimeEntry();
            // Deleting the time entry must schedule 1008 about an hour out. Claiming must then
            // cancel 1008 and set 1007 twelve hours (43200 s) ahead.
            Assert.InRange(FiresIn(1008).Value, 3590, 3600);
            Project<DailyGiftManager>().OnClaim();
            Assert.InRange(FiresIn(1007).Value, 43190, 43200);
            Assert.Null(FiresIn(1008));
            run.NoErrors();
        }

        [Fact]
        public void LivesFullIsScheduledBelowTheMaximumAndCancelledWhenFull()
        {
            var run = Boot();
            var lives = Project<LifeManager>();
            // Nothing is scheduled at full lives. Spending one schedules 1001 about an hour out,
            // and gaining it back must cancel it again.
            Assert.Null(FiresIn(1001));
            lives.SpendLife(2, 0);
            Assert.InRange(FiresIn(1001).Value, 3590, 3600);
            lives.GainLife(2, 0);
            Assert.Null(FiresIn(1001));
            run.NoErrors();
        }

        [Fact]
        public void PeriodicRemindersFollowPauseAndFocus()
        {
            var run = Boot();
            // Losing focus schedules id 1 three days (259200 s) ahead and 1006 seven days ahead.
            // Regaining focus must cancel 1006; id 1 is not checked afterwards.
            Engine.SetApplicationFocus(false);
            Assert.InRange(FiresIn(1).Value, 3 * 86400 - 10, 3 * 86400);
            Assert.InRange(FiresIn(1006).Value, 7 * 86400 - 10, 7 * 86400);
            Engine.SetApplicationFocus(true);
            Assert.Null(FiresIn(1006));

            run.NoErrors();
        }

        [Fact]
        public void TheSpecialOfferReminderFiresAnHourBeforeTheOfferEnds()
        {
            var run = Boot();
            Project<MockScoreManager>().SetLevelCheat(10);
            Project<SpecialOfferManager>().RequestNewSpecialOffer();
            // 82800 s is 23 hours. After one frame stepped by a full day (86400 s) and one plain
            // frame, 1004 must no longer be scheduled.
            Assert.InRange(FiresIn(1004).Value, 82790, 82800);
            run.Frames(1, 86400f);
            run.Frames(1);
            Assert.Null(FiresIn(1004));
            run.NoErrors();
        }

        [Fact]
        public void SpinSchedulesItsReadyAndForgottenNotices()
        {
            var run = Boot();
            Project<MockScoreManager>().SetLevelCheat(5);
            var spin = Project<SpinManager>();
            // Spinning schedules the ready notice 1002 twelve hours out. Cutting the remaining
            // time to 600 s moves it to ten minutes, and deleting the time entry swaps it for the
            // forgotten notice 1003 an hour out.
            spin.OnSpin();
            Assert.InRange(FiresIn(1002).Value, 43190, 43200);
            Assert.Null(FiresIn(1003));
            spin.SetRemainingTime(600);
            Assert.InRange(FiresIn(1002).Value, 590, 600);
            Assert.Null(FiresIn(1003));
            spin.DeleteTimeEntry();
            Assert.Null(FiresIn(1002));
            Assert.InRange(FiresIn(1003).Value, 3590, 3600);
            run.NoErrors();
        }

        [Fact]
        public void WeeklyEventsScheduleTheirFinishWhileRunningAndTheNextStartOnceOver()
        {
            var run = Boot();
            Project<MockScoreManager>().SetLevelCheat(30);
            var events = Project<WeeklyEventManager>();
            // Each tuple pairs an event type with its start notice id and its finish notice id.
            foreach (var (type, start, finish) in new[] { (WeeklyEventType.DeliveryEvent, 1010, 1012), (WeeklyEventType.OrangeEvent, 1009, 1011) })
            {
                var info = events.GetEventInfo(type);
                // An inactive event is first stepped to one second past its calculated start, so
                // the finish check below runs while the event is live.
                if (!events.IsEventActive(type))
                    run.Frames(1, (float)(events.CalculateStartDateTime(info) - FluxCore.Adaptors.Timestamp.GetServerDateTime()).TotalSeconds + 1);
                run.Frames(1);
                // The finish notice is expected 28800 s (eight hours) before the event ends. For
                // example, with 100000 s remaining it should fire in 71200 s, allowed 10 s early
                // or 1 s late.
                var left = events.GetRemainingTime(type) - 28800;
                Assert.InRange(FiresIn(finish).Value, left - 10, left + 1);
                // Stepping one second past the end makes the event over; the start notice must
                // then match the recalculated next start.
                run.Frames(1, (float)events.GetRemainingTime(type) + 1);
                var next = (events.CalculateStartDateTime(info) - FluxCore.Adaptors.Timestamp.GetServerDateTime()).TotalSeconds;
                Assert.InRange(FiresIn(start).Value, next - 10, next + 1);
            }
            run.NoErrors();
        }

        [Fact]
        public void TheTournamentSchedulesTheNextOneAndItsFinish()
        {
            var run = Boot();
            var tournaments = Project<TournamentManager>();
            // Steps to a second past the next tournament's start, then one more frame so the
            // tournament reports active.
            run.Frames(1, tournaments.GetNextRemainingTime() + 1);
            run.Frames(1);
            Assert.True(tournaments.IsTournamentActive());
            // 1014 tracks the following tournament's start, and 1013 fires eight hours before the
            // current one ends, with the same 10 s / 1 s slack.
            Assert.InRange(FiresIn(1014).Value, tournaments.GetNextRemainingTime() - 10, tournaments.GetNextRemainingTime() + 1);
            Assert.InRange(FiresIn(1013).Value, tournaments.GetRemainingTime() - 28810, tournaments.GetRemainingTime() - 28799);
            run.NoErrors();
        }

        [Fact]
        public void ASupportReplyIsNotifiedOnPause()
        {
            var run = Boot();
            // An answered support request must schedule 1005 ten minutes out once the app loses
            // focus.
            Zendesk.ZendeskSupport.CreateRequest("Where are my coins?", sent => { });
            Zendesk.ZendeskSupport.Answer();
            Engine.SetApplicationFocus(false);
            Assert.InRange(FiresIn(1005).Value, 590, 600);
            run.NoErrors();
        }

        [Fact]
        public void EachPayloadCarriesTheIdAndProfileItsNameGivesInConstants()
        {
            var constants = typeof(Constants).GetFields();
            var profiles = constants.Where(f => f.Name.StartsWith("NotificationProfile")).Select(f => (string)f.GetValue(null)).ToList();
            var payloads = typeof(NotificationData).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(NotificationData))).ToList();
            // The payload count is pinned at 17, so adding or removing a NotificationData subclass
            // fails here until this number is updated.
            Assert.Equal(17, payloads.Count);
            foreach (var type in payloads)
            {
                var ctor = type.GetConstructors().Single();
                // Every constructor parameter gets a dummy value: 60 for int, false for bool, and
                // "key" for anything else. Each type must have exactly one constructor, or Single
                // throws.
                var data = (NotificationData)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)60 : p.ParameterType == typeof(bool) ? (object)false : "key").ToArray());
                // A type NotificationDataX must have a constant NotificationIdX equal to its Id.
                // Single throws if that constant is missing or duplicated.
                Assert.Equal(constants.Single(f => f.Name == "NotificationId" + type.Name.Substring("NotificationData".Length)).GetValue(null), data.Id);
                Assert.Contains(data.Profile, profiles);
                Assert.NotEmpty(data.TitleText);
                Assert.NotEmpty(data.BodyText);
            }
        }
    }
}
