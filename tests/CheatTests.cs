using System;
using System.Linq;
using com.calnero.managers.cheatManager;
using FluxCore;
using com.calnero.RateApp;
using Match3;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class CheatTests
    {
        /// <summary>Opens the cheat panel through CheatManager, so every cheat has prepared its arguments.</summary>
        private static BaseCheat[] OpenCheats(GameRun run)
        {
            var cheats = Project<CheatManager>().ShowCheats();
            run.Frames(2);
            return cheats;
        }

        private static void Apply<T>(BaseCheat[] cheats, Action<T> edit = null) where T : BaseCheat
        {
            var cheat = cheats.OfType<T>().Single();
            edit?.Invoke(cheat);
            Project<CheatManager>().Apply(cheat);
        }

        private static void Press<T>(BaseCheat[] cheats, string button) where T : BaseCheat
        {
            ((Action)CheatArgumentHelper.GetArguments(cheats.OfType<T>().Single())[button])();
        }

        [Fact]
        public void TheLevelCheatSetsTheLevelRefreshesTheHudAndUnlocksBoosters()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            Apply<CheatLevel>(OpenCheats(run), c => CheatArgumentHelper.SetIntArgument(c, "LevelSet", 10));
            Assert.Equal(10, Project<MockScoreManager>().GetLevel());
            Assert.Equal("10", Object.FindObjectOfType<Hud>().transform.Find("LevelText").GetComponent<TextMeshProUGUI>().text);
            Assert.True(Project<UnlockManager>().IsUnlocked(UnlockType.Booster, (int)BoosterType.Hammer));
            Assert.False(Project<UnlockManager>().IsUnlocked(UnlockType.Booster, (int)BoosterType.RainbowHammer));
            run.NoErrors();
        }

        [Fact]
        public void ContentCheatsPlayCutscenesOpenTheAnimationScreenAndMailANewspaperWithAReward()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var cheats = OpenCheats(run);
            Apply<CheatNewspaper>(cheats, c => CheatArgumentHelper.SetIntArgument(c, "NewspaperDataId", 2));
            Assert.Equal(500, Project<NewspaperManager>().MailboxNewspapers.Last().Rewards.Single().Value);
            Apply<CheatCharacterAnimation>(cheats);
            run.Frames(1);
            Assert.NotNull(Object.FindObjectOfType<CheatAnimation>());
            Assert.False(Project<PopupManager>().IsOpen<CheatPopup>());

            var cutscenes = Scene<CutsceneManager>();
            cheats = OpenCheats(run);
            Press<CheatCutscene>(cheats, "Ep1_End");
            Assert.True(cutscenes.IsAnyCutsceneRunning());
            run.FinishCutscene();
            Press<CheatCutscene>(OpenCheats(run), "Play Last");
            Assert.True(cutscenes.IsAnyCutsceneRunning());
            run.NoErrors();
        }

        [Fact]
        public void EventAndRewardCheatsChangeWhatTheirManagersRead()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var cheats = OpenCheats(run);
            var events = Project<WeeklyEventManager>();
            Apply<CheatDeliveryEvent>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "Active", true));
            Apply<CheatOrangeEvent>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "Active", true));
            // The events take turns by week; the cheat opens each to every level for the whole of its week.
            Assert.True(events.IsEventActive(WeeklyEventType.DeliveryEvent) || events.IsEventActive(WeeklyEventType.OrangeEvent));
            Assert.Equal(DayOfWeek.Sunday, events.CalculateStartDateTime(events.GetEventInfo(WeeklyEventType.OrangeEvent)).DayOfWeek);
            Apply<CheatPayment>(cheats, c => CheatArgumentHelper.SetIntArgument(c, "TotalPayment", 12));
            Assert.Equal(12, Project<FluxPaymentManager>().GetTotalPayment());
            Apply<CheatDailyGift>(cheats, c => CheatArgumentHelper.SetIntArgument(c, "TimeIntervalAsSeconds", 600));
            Assert.Equal(600, Project<DailyGiftManager>().GetTimeInterval());
            Apply<CheatComebackReward>(cheats, c =>
            {
                CheatArgumentHelper.SetBoolArgument(c, "Active", true);
                CheatArgumentHelper.SetStringArgument(c, "Interval(Seconds)", "120");
            });
            Engine.SetApplicationFocus(false);
            Assert.InRange((Unity.Notifications.Android.AndroidNotificationCenter.Scheduled[1006].Notification.FireTime - DateTime.Now).TotalSeconds, 110, 120);
            Apply<CheatNpcLifeSend>(cheats, c =>
            {
                CheatArgumentHelper.SetBoolArgument(c, "Active", true);
                CheatArgumentHelper.SetStringArgument(c, "Interval(Seconds)", "0");
            });

            // The NPC's interval is read as the game starts.
            run = new GameRun(run.SaveFolder).ToMainScene();
            Project<InboxLifeManager>().IsRewardReady();
            Assert.True(Project<InboxLifeManager>().IsRewardReady());
            run.NoErrors();
        }

        [Fact]
        public void EasyAndHardModeCheatsMakeTheModesAvailable()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var results = Project<Match3ResultTracker>();
            Project<MockScoreManager>().SetLevelCheat(50);
            results.RegisterWinTime();
            Assert.False(results.IsEasyModeAvailable());
            Assert.False(results.IsHardModeAvailable());
            var cheats = OpenCheats(run);
            Apply<CheatEasyMode>(cheats);
            Assert.True(results.IsEasyModeAvailable());
            Apply<CheatHardMode>(cheats);
            Assert.True(results.IsHardModeAvailable());
            run.NoErrors();
        }

        [Fact]
        public void DiagnosticCheatsCrashListWaitingManagersCollectShowGraphyAndAskForARating()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var cheats = OpenCheats(run);
            Assert.Throws<InvalidOperationException>(() => Press<CheatCrash>(cheats, "Native Exception"));
            Press<CheatCrash>(cheats, "InGame Exception");
            Assert.Contains(run.Errors, e => e.Contains("Test Exception"));
            run.Errors.Clear();

            Press<CheatLoading>(cheats, "List Waiting Managers");
            Assert.True(Project<PopupManager>().IsOpen<ConfirmationPopup>());

            var collections = GC.CollectionCount(GC.MaxGeneration);
            Apply<CheatGarbageCollect>(cheats);
            Assert.True(GC.CollectionCount(GC.MaxGeneration) > collections);

            var graphy = Tayx.Graphy.GraphyManager.Instance;
            graphy.Disable();
            Apply<CheatGraphy>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "Enabled", true));
            Assert.True(graphy.IsEnabled);
            Assert.Equal(30, graphy.GoodFPSThreshold);

            Apply<CheatRateAppShow>(cheats);
            Project<PopupManager>().Hide<ConfirmationPopup>();
            Project<PopupManager>().Hide<CheatPopup>();
            run.Frames(3);
            Assert.True(Project<PopupManager>().IsOpen<RateAppPopup>());
            run.NoErrors();
        }
    }
}
