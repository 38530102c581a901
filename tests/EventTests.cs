/*
 * Plays the time-limited events through the running game: a tournament from joining to its reward,
 * weekly events from start to end, and the delivery event's popups. Time is moved on by passing
 * Frames a number of seconds taken from each manager's own start or remaining time, so the tests
 * follow whatever schedule the managers report. Progress is read through SignalBus subscriptions
 * made before each action and through popup parts found with Part and Click. Stars reads the
 * tournament-star count so that a reward can be checked as a difference.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using FluxCore.Adaptors;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class EventTests
    {
        private static int Stars() { return Project<InventoryManager>().GetValue(ExchangeType.Score, (int)ScoreType.TournamentStar); }

        [Fact]
        public void ATournamentShowsItsLeaderboardWithMyGiftBoxOnTheResultsAndGivesTheRankReward()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var tournaments = Project<TournamentManager>();
            var bus = Project<SignalBus>();
            int joined = 0, online = 0;
            bus.Subscribe<TournamentJoinedSignal>(() => joined++);
            bus.Subscribe<TournamentOnlineSignal>(() => online++);
            // The extra 60 seconds past the next start leave a margin, so the tournament is active
            // at the next check.
            run.Frames(1, tournaments.GetNextRemainingTime() + 60);
            Assert.True(tournaments.IsTournamentActive());
            tournaments.JoinTournament();
            tournaments.AddScore(5);
            // A rival joins the same leaderboard with 9 points against the player's 5, so the
            // player ranks second. That is why the results expect "9" then "5", and why the
            // player's row is index 1.
            MamutServer.JoinLeaderboard(tournaments.GetTournamentLeaderboardId(), "rival");
            MamutServer.AddLeaderboardScore(tournaments.GetTournamentLeaderboardId(), "rival", 9);
            Assert.True(tournaments.IsJoined() && joined == 1);
            // Joining alone must bring the JOIN_TOURNAMENT achievement progress in PlayerPrefs to
            // 100.
            Assert.Equal(100f, PlayerPrefs.GetFloat("Achievement.Progress.JOIN_TOURNAMENT"));

            // On the running tournament my row holds no gift box, so a tap on it shows no balloon.
            var popups = Project<PopupManager>();
            // The load popup is shown with a data list holding true, and it must go on to open the
            // detail popup. The two frames after that let the rows be built before they are read.
            popups.Show<TournamentDetailLoadPopup>(new PopupData(null, new List<object> { true }));
            run.Until(() => popups.IsOpen<TournamentDetailPopup>());
            run.Frames(2);
            var detail = Object.FindObjectOfType<TournamentDetailPopup>();
            // Every pointer-click handler on the player's row is called with a null event.
            // Whichever part would open a balloon therefore gets the chance, and none may.
            foreach (var part in detail.playerItemRoot.GetComponentsInChildren<TournamentPlayerItem>()[1].GetComponentsInChildren<UnityEngine.EventSystems.IPointerClickHandler>()) part.OnPointerClick(null);
            run.Frames(2);
            Assert.False(Project<InfoBalloonManager>().gameObject.activeSelf);
            detail.OnCloseButtonClick();
            popups.Show<TournamentInfoPopup>();
            run.Frames(2);
            // Stepping one second past the remaining time ends the tournament while the info popup
            // is open. The info popup must close, the detail popup must open, and
            // TournamentOnlineSignal must have fired twice in all.
            run.Frames(1, tournaments.GetRemainingTime() + 1);
            run.Until(() => popups.IsOpen<TournamentDetailPopup>());
            Assert.False(popups.IsOpen<TournamentInfoPopup>());
            Assert.Equal(2, online);
            run.Frames(2);
            detail = Object.FindObjectOfType<TournamentDetailPopup>();
            Assert.Equal(new[] { "9", "5" }, detail.playerItemRoot.GetComponentsInChildren<TournamentPlayerItem>().Take(2).Select(p => Part(p, "ScoreText").GetComponent<TMPro.TextMeshProUGUI>().text));

            // Once the tournament has ended, the player's row holds a gift box. Its balloon shows
            // the x2 rank reward, the same amount the claim below must add to the stars.
            detail.playerItemRoot.GetComponentsInChildren<TournamentPlayerItem>()[1].giftboxRT.GetComponent<TournamentInfoBalloonShower>().OnPointerClick(null);
            run.Frames(2);
            Assert.Equal("x2", Part(Object.FindObjectOfType<InfoBalloon>(), "MainRewardItem/Label").GetComponent<TMPro.TextMeshProUGUI>().text);
            var stars = Stars();
            run.Frames(100);
            // A click on the detail popup itself, after the results have been shown for 100
            // frames, leads to TournamentRewardPopup.
            detail.OnPointerClick(null);
            run.Until(() => popups.IsOpen<TournamentRewardPopup>());
            Click(Object.FindObjectOfType<TournamentRewardPopup>(), "ClaimButton");
            run.Frames(2);
            Assert.Equal(stars + 2, Stars());
            Assert.False(tournaments.HasUnseenResults());
            run.NoErrors();

            // With no network, a fresh run's JoinTournament must both fire TournamentOfflineSignal
            // once (adding 1) and reject its promise (adding 10). A total of 11 proves each
            // happened exactly once. The finally block restores reachability so later runs are not
            // left offline.
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                new GameRun().ToMainScene();
                int offline = 0;
                Project<SignalBus>().Subscribe<TournamentOfflineSignal>(() => offline++);
                Project<TournamentManager>().JoinTournament().Catch(e => offline += 10);
                Assert.Equal(11, offline);
            }
            finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        [Fact]
        public void WeeklyEventsStartCompleteAndEndAndTheirPopupsShowTheBadges()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var weekly = Project<WeeklyEventManager>();
            var bus = Project<SignalBus>();
            var signals = new List<string>();
            bus.Subscribe<WeeklyEventStartedSignal>(s => signals.Add("start " + s.weeklyEventType));
            bus.Subscribe<WeeklyEventCompletedSignal>(s => signals.Add("complete " + s.weeklyEventType));
            bus.Subscribe<WeeklyEventEndedSignal>(s => signals.Add("end " + s.weeklyEventType));
            // toStart steps time to 60 seconds past the event's computed start. If the start has
            // already passed, Max turns the negative gap into 0, so the step is just 60 seconds.
            System.Action<WeeklyEventType> toStart = type => run.Frames(1, System.Math.Max(0f, (float)(weekly.CalculateStartDateTime(weekly.GetEventInfo(type)) - Timestamp.GetServerDateTime()).TotalSeconds) + 60);
            Project<MockScoreManager>().SetLevelCheat(30);
            toStart(WeeklyEventType.DeliveryEvent);
            run.Frames(1);
            Assert.True(weekly.IsEventActive(WeeklyEventType.DeliveryEvent));
            weekly.CompleteEvent(WeeklyEventType.DeliveryEvent);
            Assert.False(weekly.IsEventActive(WeeklyEventType.DeliveryEvent));
            toStart(WeeklyEventType.OrangeEvent);
            run.Frames(1);
            // Stepping one second past the orange event's remaining time lets it end on its own
            // instead of being completed, so its signal is "end" rather than "complete".
            run.Frames(1, (float)weekly.GetRemainingTime(WeeklyEventType.OrangeEvent) + 1);
            run.Frames(1);
            // SkipWhile drops any signals raised before the delivery event started, so only the
            // order of these four is pinned.
            Assert.Equal(new[] { "start DeliveryEvent", "complete DeliveryEvent", "start OrangeEvent", "end OrangeEvent" }, signals.SkipWhile(s => s != "start DeliveryEvent"));

            // 25 badges reach silver but not gold. The finish popup must therefore show the silver
            // success icon together with the gold fail icon and the fail title.
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.DeliveryEventBadge, 25), 0);
            var finish = Project<PopupManager>().Show<DeliveryEventFinishPopup>();
            run.Frames(2);
            Assert.True(finish.silverGiftSuccessIcon.activeSelf && finish.goldGiftFailIcon.activeSelf && finish.failTitle.activeSelf);
            finish.OnContinueButtonClick();
            run.Frames(2);
            Assert.False(Project<PopupManager>().IsOpen<DeliveryEventFinishPopup>());

            var panel = Open<DeliveryEventFirstTryPanel>();
            panel.Init();
            panel.Show();
            run.Frames(10);
            // The panel is read after 10 frames of showing, when its text is set and it rests at y
            // 0.
            Assert.Equal("Win on your first try to deliver 2 parcels!", panel.infoText.text);
            Assert.Equal(0f, panel.GetComponent<RectTransform>().anchoredPosition.y);
            run.NoErrors();
        }

        [Fact]
        public void TheDeliveryEventPopupShowsTheBadgesAndPlayOpensTheLevel()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            // 12 badges against a total of 30 reach bronze but not silver, as the badge text and
            // the two reached markers below check.
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int)ScoreType.DeliveryEventBadge, 12), 0);
            var popups = Project<PopupManager>();
            var popup = popups.Show<DeliveryEventPopup>();
            run.Frames(1);
            Assert.Equal("12/30", Part(popup.eventArea, "BadgeText").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.True(Part(popup.eventArea, "BronzeReached").activeSelf);
            Assert.False(Part(popup.eventArea, "SilverReached").activeSelf);
            // The gold tier balloon is opened with a null pointer event, as a tap would do, and
            // InfoBalloonManager must become active.
            Part(popup, "GoldTier").GetComponent<WeeklyEventInfoBalloonShower>().OnPointerClick(null);
            run.Frames(2);
            Assert.True(Project<InfoBalloonManager>().gameObject.activeSelf);
            // Play must close the event popup and open the level-enter popup.
            popup.OnPlayButtonClick();
            run.Frames(2);
            Assert.False(popups.IsOpen<DeliveryEventPopup>());
            Assert.True(popups.IsOpen<Match3.LevelEnterPopup>());
            run.NoErrors();
        }
    }
}
