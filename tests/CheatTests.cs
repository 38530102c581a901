/*
 * Drives each cheat the way the cheat panel does. OpenCheats asks CheatManager for the cheat list.
 * Apply picks the single cheat of a type, lets a lambda set its named arguments through
 * CheatArgumentHelper and hands it back to CheatManager. Press invokes one of a cheat's button
 * actions directly. Each test then reads the managers, components or scene objects the cheat
 * should have changed. The last test reaches the same cheats without these helpers, by tapping the
 * secret pattern and clicking the panel's own controls in the preloader, main and match-3 scenes.
 */
using System;
using System.Linq;
using com.calnero.managers.cheatManager;
using com.calnero.puzzlecafe;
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
            // Two frames let the panel finish building before any argument is read or set.
            run.Frames(2);
            return cheats;
        }

        private static void Apply<T>(BaseCheat[] cheats, Action<T> edit = null) where T : BaseCheat
        {
            // Single throws when the list holds no cheat, or more than one, of type T, so the test
            // fails instead of editing the wrong cheat.
            var cheat = cheats.OfType<T>().Single();
            // The edit runs before Apply, so the cheat is applied with the argument values the
            // test set.
            edit?.Invoke(cheat);
            Project<CheatManager>().Apply(cheat);
        }

        private static void Press<T>(BaseCheat[] cheats, string button) where T : BaseCheat
        {
            ((Action)CheatArgumentHelper.GetArguments(cheats.OfType<T>().Single())[button])();
        }

        [Fact]
        public void AutoPlayCheatsRunTheAutoPlayerAndReplayThePromoCutscenesOnAClearedMap()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            Apply<CheatAutoPlay>(OpenCheats(run));
            // RunWithMatch3 is false by default, so the auto player finishes levels without
            // playing the board. The level counter ends on 12, the last configured level.
            Assert.True(AutoPlayer.IsRunning);
            Assert.False(AutoPlayer.RunWithMatch3);
            Assert.Equal(12, Project<MockScoreManager>().GetLevel());

            // Customers are spawned first so the promo cheat has some to clear.
            Scene<CustomerManager>().ForceSpawnCustomerGroup(false);
            Apply<CheatAutoPlayPromo>(OpenCheats(run));
            Assert.True(Scene<CutsceneManager>().IsAnyCutsceneRunning());
            // The promo replay hides every Canvas and unlocks every map area, so the cutscene
            // plays over a bare, fully opened map.
            Assert.True(Object.FindObjectsOfType<Canvas>().All(c => !c.enabled));
            Assert.True(Object.FindObjectsOfType<MapAreaComponent>().All(a => a.IsUnlocked));
            // Destroyed objects leave FindObjectsOfType only after the frame ends, hence one frame
            // before checking the customers are gone.
            run.Frames(1);
            Assert.Empty(Object.FindObjectsOfType<CustomerAI>());
            Assert.True(Scene<CustomerManager>().IsPaused());
            run.NoErrors();

            // With match-3, the auto player makes the level's moves itself.
            run = new GameRun().ToMainScene().FinishCutscene();
            // Setting WithMatch3 before applying makes the auto player also play match-3 levels.
            Apply<CheatAutoPlay>(OpenCheats(run), c => CheatArgumentHelper.SetBoolArgument(c, "WithMatch3", true));
            Project<LoadingManager>().LoadMatch3Scene();
            // LimitManager.Instance is null until the match-3 level is set up, so it is checked
            // before CanMove is called.
            run.Until(() => run.ActiveScene == "Match3Scene" && LimitManager.Instance != null && LimitManager.Instance.CanMove());
            // The test gives no input, so the count can only drop below two remaining moves
            // through the auto player's own moves.
            run.Until(() => LimitManager.Instance.GetRemainingMoves() < 2);
            run.NoErrors();
        }

        [Fact]
        public void CameraAndMapCheatsChangeTheZoomLimitsAndTheAreasTintAndShow()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var camera = Camera.main.GetComponent<IsometricCamera>();
            // (3, 8) is the camera's near and far zoom limit before any cheat runs.
            Assert.Equal(new Vector2(3, 8), camera.ZoomLimit);
            var cheats = OpenCheats(run);
            Apply<CheatCameraZoom>(cheats, c =>
            {
                CheatArgumentHelper.SetFloatArgument(c, "Zoom Limit", 2);
                CheatArgumentHelper.SetFloatArgument(c, "Zoom Out Limit", 12);
            });
            // With limits 2 and 12, the soft limits come out at 3.5 and 7.
            Assert.Equal(new Vector2(2, 12), camera.ZoomLimit);
            Assert.Equal(new Vector2(3.5f, 7), camera.ZoomSoftLimit);
            Apply<CheatCameraLimit>(cheats);
            // CheatCameraLimit lifts the far zoom limit to float.MaxValue.
            Assert.Equal(float.MaxValue, camera.ZoomLimit.y);

            cheats = OpenCheats(run);
            Apply<CheatAreaTint>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "Area 2", false));
            // ToDictionary throws if two areas share an AreaNo. The tint is read from the first
            // SpriteRenderer under each area, inactive ones included.
            var areas = Object.FindObjectsOfType<MapAreaComponent>().ToDictionary(a => a.AreaNo, a => a.GetComponentInChildren<SpriteRenderer>(true).color);
            Assert.NotEqual(Color.white, areas[1]);
            // Unticking "Area 2" leaves that area white while area 1 keeps its tint.
            Assert.Equal(Color.white, areas[2]);
            Apply<CheatRender>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "EnableAreas", false));
            // Inactive objects are skipped by FindObjectsOfType, so disabling areas empties the
            // result. Enabling them again brings back all 3 areas.
            Assert.Empty(Object.FindObjectsOfType<MapAreaComponent>());
            Apply<CheatRender>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "EnableAreas", true));
            Assert.Equal(3, Object.FindObjectsOfType<MapAreaComponent>().Length);
            run.NoErrors();
        }

        [Fact]
        public void ContentCheatsPlayCutscenesOpenTheAnimationScreenAndMailANewspaperWithAReward()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var cheats = OpenCheats(run);
            Apply<CheatNewspaper>(cheats, c => CheatArgumentHelper.SetIntArgument(c, "NewspaperDataId", 2));
            // Newspaper 2 lands in the mailbox with a single reward worth 500.
            Assert.Equal(500, Project<NewspaperManager>().MailboxNewspapers.Last().Rewards.Single().Value);
            Apply<CheatCharacterAnimation>(cheats);
            run.Frames(1);
            // Its first pick, Chef, is not in the café: Play plays nothing.
            Click(Object.FindObjectOfType<CheatAnimation>(), "PlayButton");
            Assert.False(Project<PopupManager>().IsOpen<CheatPopup>());

            cheats = OpenCheats(run);
            // Press fires the button action directly, without going through CheatManager.Apply.
            Press<CheatCustomer>(cheats, "Force Spawn CustomerGroup");
            Assert.NotEmpty(Object.FindObjectsOfType<CustomerAI>());
            Press<CheatCustomer>(cheats, "Destroy All Customers");
            // One frame passes so the destroyed customers drop out of the search.
            run.Frames(1);
            Assert.Empty(Object.FindObjectsOfType<CustomerAI>());

            var cutscenes = Scene<CutsceneManager>();
            // Buttons named after a cutscene start that cutscene at once.
            Press<CheatCutscene>(cheats, "Ep1_End");
            Assert.True(cutscenes.IsAnyCutsceneRunning());
            run.FinishCutscene();
            // "Play Last" replays the most recently played cutscene.
            Press<CheatCutscene>(OpenCheats(run), "Play Last");
            Assert.True(cutscenes.IsAnyCutsceneRunning());
            run.FinishCutscene();
            // The CutsceneName argument "14" resolves to the cutscene named Cafe_Scene.
            Apply<CheatCutscene>(OpenCheats(run), c => CheatArgumentHelper.SetStringArgument(c, "CutsceneName", "14"));
            Assert.Equal("Cafe_Scene", cutscenes.currentCutscene.CutsceneName);

            var screen = Object.FindObjectOfType<CheatAnimation>();
            // Index 2 of the Characters dropdown picks Meg, who is in the café, so Play puts her
            // Speak state on.
            Part(screen, "Characters").GetComponent<UnityEngine.UI.Dropdown>().value = 2;
            Click(screen, "PlayButton");
            Assert.True(GameObject.Find("Meg").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Speak"));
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
            // Each event's week is computed to start on a Sunday.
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
            // Losing focus is what schedules the comeback notification, under id 1006. The 110 to
            // 120 second window allows for time spent since the cheat applied its 120-second
            // interval.
            Engine.SetApplicationFocus(false);
            Assert.InRange((Unity.Notifications.Android.AndroidNotificationCenter.Scheduled[1006].Notification.FireTime - DateTime.Now).TotalSeconds, 110, 120);
            Apply<CheatNpcLifeSend>(cheats, c =>
            {
                CheatArgumentHelper.SetBoolArgument(c, "Active", true);
                // An interval of 0 seconds makes the NPC life reward due at once.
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
            // At level 50 with one recorded win neither mode is available yet, so the availability
            // below comes from the cheats.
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
            // "Native Exception" throws straight out of the button's action, where Assert.Throws
            // catches it.
            Assert.Throws<InvalidOperationException>(() => Press<CheatCrash>(cheats, "Native Exception"));
            Press<CheatCrash>(cheats, "InGame Exception");
            // "InGame Exception" only logs its error. run.Errors collects it and is then cleared,
            // so the final NoErrors check passes.
            Assert.Contains(run.Errors, e => e.Contains("Test Exception"));
            run.Errors.Clear();

            Press<CheatLoading>(cheats, "List Waiting Managers");
            Assert.True(Project<PopupManager>().IsOpen<ConfirmationPopup>());

            // Comparing max-generation collection counts before and after shows the cheat ran a
            // full garbage collection.
            var collections = GC.CollectionCount(GC.MaxGeneration);
            Apply<CheatGarbageCollect>(cheats);
            Assert.True(GC.CollectionCount(GC.MaxGeneration) > collections);

            var graphy = Tayx.Graphy.GraphyManager.Instance;
            // Graphy is disabled first so that enabling it is observable. The cheat also sets the
            // good-FPS threshold to 30.
            graphy.Disable();
            Apply<CheatGraphy>(cheats, c => CheatArgumentHelper.SetBoolArgument(c, "Enabled", true));
            Assert.True(graphy.IsEnabled);
            Assert.Equal(30, graphy.GoodFPSThreshold);

            Apply<CheatRateAppShow>(cheats);
            // The ConfirmationPopup left by List Waiting Managers and the panel itself are hidden
            // first. Three frames later the rating popup is expected to be open.
            Project<PopupManager>().Hide<ConfirmationPopup>();
            Project<PopupManager>().Hide<CheatPopup>();
            run.Frames(3);
            Assert.True(Project<PopupManager>().IsOpen<RateAppPopup>());
            run.NoErrors();
        }

        /// <summary>Taps the screen's cells 1, 1, 6 and 4: the panel opens.</summary>
        private static CheatPopup TapPattern(GameRun run)
        {
            // Screen positions in pixels: two taps at (0, 1900), then (1000, 0), then the origin.
            // A frame after each tap lets the input be read before the next one.
            foreach (var cell in new[] { new Vector3(0, 1900), new Vector3(0, 1900), new Vector3(1000, 0), Vector3.zero })
            {
                Engine.Tap(cell);
                run.Frames(1);
            }
            return Object.FindObjectOfType<CheatPopup>();
        }

        [Fact]
        public void ThePatternOpensThePanelInEachSceneWhoseViewsEditAndApplyCheatsAsTheLevelCheat()
        {
            var run = new GameRun();
            // Waits at most 10 frames, only until PreLoader is active, so the panel is opened
            // before the boot goes on.
            run.Until(() => run.ActiveScene == "PreLoader", 10);
            // Click takes a path below the panel, here the button inside its CheatLoading view.
            Click(TapPattern(run), "CheatLoading/List Waiting Managers");
            Assert.Equal("PreLoader", run.ActiveScene);
            // The popup's description carries the list of waiting managers and must not be empty.
            Assert.NotEmpty(((ConfirmationPopupData)Object.FindObjectOfType<ConfirmationPopup>().Data).Description);

            var panel = TapPattern(run.ToMainScene().FinishCutscene());
            // A value beyond int range is typed first and must not log an error, before 10
            // replaces it.
            Part(panel, "CheatLevel/LevelSet").GetComponent<UnityEngine.UI.InputField>().text = "99999999999";
            Part(panel, "CheatLevel/LevelSet").GetComponent<UnityEngine.UI.InputField>().text = "10";
            Click(panel, "CheatLevel/Apply");
            Assert.Equal(10, Project<MockScoreManager>().GetLevel());
            // The HUD shows the new level as soon as the cheat is applied.
            Assert.Equal("10", HudLevel());
            // At level 10 the Hammer booster is unlocked but RainbowHammer is not.
            Assert.True(Project<UnlockManager>().IsUnlocked(UnlockType.Booster, (int)BoosterType.Hammer));
            Assert.False(Project<UnlockManager>().IsUnlocked(UnlockType.Booster, (int)BoosterType.RainbowHammer));

            Project<LoadingManager>().LoadMatch3Scene();
            run.Until(() => run.ActiveScene == "Match3Scene" && LimitManager.Instance != null);
            // In the match-3 scene the panel also holds a CheatGraphy view.
            Assert.NotNull(TapPattern(run).transform.Find("CheatGraphy"));
            run.Frames(2);
            run.NoErrors();
        }
    }
}
