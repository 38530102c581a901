/*
 * Plays match-3 levels through the running game, from the café's main scene into Match3Scene and
 * back, checking moves, goals, rewards, results and the debug tools. Most tests enter a level
 * through ToLevel, so no move is made before the board accepts input. Moves are made either by
 * taps on board columns and rows through GameRun.Tap or directly through
 * PlayerControlManager.OnSwap, and checks read the managers' Instance singletons. LoggedActions,
 * MissTheGoal, AnyMatch, PlayOn and TapAMove are shared steps. The fixed coordinates used fit
 * level 1's board unless another level is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using Match3;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class Match3Tests
    {
        private static SquarePosition At(int x, int y) { return SquarePosition.New(x, y); }

        /// <summary>Opens the level the player is on, as StartMatch3 does: the board stays locked while the
        /// goals show, then takes moves.</summary>
        private static GameRun ToLevel(GameRun run)
        {
            Project<LoadingManager>().LoadMatch3Scene();
            // Waiting for CanMove as well as the scene name keeps the lock check below from
            // running before the level is set up. At that point user actions must still be locked
            // while the goals panel shows.
            run.Until(() => run.ActiveScene == "Match3Scene" && StateManager.Instance != null && LimitManager.Instance.CanMove());
            Assert.True(StateManager.Instance.IsUserActionsLocked());
            run.Until(() => !StateManager.Instance.IsUserActionsLocked());
            return run;
        }

        /// <summary>The actions the game logs while the body runs, with their extras, by action id.</summary>
        private static Dictionary<int, Dictionary<string, object>> LoggedActions(System.Action body)
        {
            var ids = new Dictionary<int, Dictionary<string, object>>();
            System.Action<LogManager.Kind, string, LogPriority, Dictionary<string, object>> log = (k, t, p, e) =>
            {
                // Only entries that carry an ActionId extra are kept, keyed by that id. A later
                // entry with the same id replaces the earlier one.
                if (e.ContainsKey("ActionId")) ids[(int) e["ActionId"]] = e;
            };
            var level = LogManager.LogActionLevel;
            // The level is lowered to LOW so that low-priority actions reach the handler. The
            // finally block removes the handler and restores the level even when the body throws
            // on a failed assertion.
            LogManager.LogActionLevel = LogPriority.LOW;
            LogManager.LogWritten += log;
            try { body(); } finally { LogManager.LogWritten -= log; LogManager.LogActionLevel = level; }
            return ids;
        }

        /// <summary>What Meg's speech balloon shows, if it is open.</summary>
        private static string MegSays()
        {
            var balloon = Object.FindObjectsOfType<Character>().Single(c => c.name == "Meg").SpeechBalloon;
            // Returns null while the balloon is inactive, so a caller comparing the result with a
            // text fails rather than reading text left over from before.
            return balloon.isActiveAndEnabled ? balloon.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text : null;
        }

        [Fact]
        public void ALevelIsPlayedToAWinAndTheCafeKeepsTheResult()
        {
            var run = new GameRun().ToMainScene();
            Assert.Equal("1", HudLevel());
            ToLevel(run);
            Assert.Equal(1, Project<LevelManager>().currentLevelNo);
            // Level 1's board starts full, and the check after the winning move expects it full
            // again by the time the tap returns.
            Assert.All(BoardManager.Instance, s => Assert.True(s.HasDrop()));
            int coins = Coins(), stars = Project<InventoryManager>().GetValue(ExchangeType.Score, 2);
            var label = TargetManager.Instance.targetsView.targetTexts[0];
            Assert.Equal("3", StateManager.Instance.goalsStartPanel.goalTexts[0].text);
            Assert.Equal("3", label.text);

            // A tap on (0, 0) and then one on (2, 1), which is not its neighbour, only moves the
            // selection, so both of level 1's moves remain. The tap on (2, 0) then swaps it with
            // (2, 1). That is the same winning swap other tests make with OnSwap(At(2, 1),
            // SquarePosition.Down).
            run.Tap(0, 0);
            run.Tap(2, 1);
            Assert.Equal(2, LimitManager.Instance.GetRemainingMoves());
            var logs = LoggedActions(() => run.Tap(2, 0));
            Assert.Equal(1, LimitManager.Instance.GetRemainingMoves());
            Assert.Equal(3, TargetManager.Instance.currentTargets[0].current);
            Assert.Equal("0", label.text);
            Assert.Equal(DropType.Color2, At(0, 0).squareModel.container.drop.type);
            Assert.All(BoardManager.Instance, s => Assert.True(s.HasDrop()));
            Assert.Equal(BoardState.Complete, StateManager.Instance.state);
            // These tests read logged action 100001 after a win, 100002 after giving up a failed
            // level, and 100003 after quitting. Each carries the number of moves made, 1 here.
            Assert.Equal(1, logs[100001]["movesMade"]);

            run.Until(() => Object.FindObjectOfType<LevelSuccessPopup>() != null);
            // A level 1 win must pay 50 coins and one unit of score type 2, the stars that tasks
            // cost.
            Assert.Equal(coins + 50, Coins());
            Assert.Equal(stars + 1, Project<InventoryManager>().GetValue(ExchangeType.Score, 2));
            // Random is seeded before continuing, as in the German test, so the steps after the
            // win draw the same numbers on every run.
            Random.InitState(1);
            Object.FindObjectOfType<LevelSuccessPopup>().continueButton.onClick.Invoke();
            run.ToMainScene().Until(() => Project<MockScoreManager>().GetLevel() == 2);
            Assert.Equal("2", HudLevel());
            Assert.Equal(Match3ResultType.Win, Project<Match3ResultTracker>().GetAllResults().Last().resultType);
            run.FinishCutscene().Until(() => Project<Match3ResultTracker>().megCommented);
            Assert.Equal("Well played!", MegSays());
            run.NoErrors();

            // A new GameRun on the same SaveFolder starts from the saved game, and Meg must appear
            // again without errors.
            run = new GameRun(run.SaveFolder).ToMainScene();
            run.Until(() => Object.FindObjectsOfType<Character>().Any(c => c.name == "Meg"));
            run.NoErrors();
        }

        [Fact]
        public void InGermanMegsCommentAndTheContactsBioShowGermanTexts()
        {
            var run = new GameRun().ToMainScene();
            // The language is switched, and given a frame, before the level is played. Both Meg's
            // comment and the contact bio must then read German texts.
            Project<LocalizationManager>().ChangeLanguage("de");
            run.Frames(1);
            ToLevel(run.FinishCutscene());
            // This single swap wins level 1, the same move the first test makes with taps.
            PlayerControlManager.Instance.OnSwap(At(2, 1), SquarePosition.Down);
            run.Until(() => Object.FindObjectOfType<LevelSuccessPopup>() != null);
            Random.InitState(1);
            Object.FindObjectOfType<LevelSuccessPopup>().continueButton.onClick.Invoke();
            run.ToMainScene().Until(() => Project<Match3ResultTracker>().megCommented);
            Assert.Equal("Gut gespielt!", MegSays());

            // The bio is reached through the tasks popup's asset tab, its contact button and the
            // first ContactItem. Koch is the job text expected there.
            Click(Object.FindObjectOfType<Hud>(), "TasksButton");
            run.Frames(1);
            var assets = Part(Object.FindObjectOfType<TasksPopup>(), "AssetTab").GetComponent<AssetTab>();
            assets.Toggle.isOn = true;
            Click(assets, "ContactButton");
            run.Frames(1);
            Click(Object.FindObjectOfType<ContactItem>(), "Button");
            Assert.Equal("Koch", Part(Object.FindObjectOfType<ContactBio>(), "CharacterJobKey").GetComponent<TMPro.TextMeshProUGUI>().text);
            run.NoErrors();
        }

        [Fact]
        public void AToDoTaskWithoutItsStarsLeadsToTheLevelWhoseWinPaysForIt()
        {
            var run = new GameRun().ToMainScene();
            run.Frames(1);
            run.FinishCutscene();
            // Task opens the tasks popup only when it is closed, then waits a frame before
            // returning the first TaskItem found.
            TaskItem Task()
            {
                if (!Project<PopupManager>().IsOpen<TasksPopup>()) Click(Object.FindObjectOfType<Hud>(), "TasksButton");
                run.Frames(1);
                return Object.FindObjectOfType<TaskItem>();
            }
            // The first task costs one star, and a fresh save has none. Its button therefore opens
            // NoStarPopup, whose play button leads to the level-enter popup.
            Assert.Equal("1", Part(Task(), "CostText").GetComponent<TMPro.TextMeshProUGUI>().text);
            Click(Task(), "Button");
            run.Frames(1);
            Click(Object.FindObjectOfType<NoStarPopup>(), "PlayButton");
            run.Frames(1);
            Object.FindObjectOfType<LevelEnterPopup>().playButton.onClick.Invoke();
            run.Until(() => StateManager.Instance != null && LimitManager.Instance.CanMove() && !StateManager.Instance.IsUserActionsLocked());
            // The level opened this way must be the player's current level.
            Assert.Equal(Project<MockScoreManager>().GetLevel(), Project<LevelManager>().currentLevelNo);
            PlayerControlManager.Instance.OnSwap(At(2, 1), SquarePosition.Down);
            run.Until(() => Object.FindObjectOfType<LevelSuccessPopup>() != null);
            Object.FindObjectOfType<LevelSuccessPopup>().continueButton.onClick.Invoke();
            run.ToMainScene().FinishCutscene();
            Click(Task(), "Button");
            // After the win, pressing the task spends the earned star, leaving 0, and the list
            // moves on to task.102.
            Assert.Equal(0, Project<InventoryManager>().GetValue(ExchangeType.Score, 2));
            Assert.Equal("task.102", Part(Task(), "DescriptionLabel").GetComponent<com.calnero.localization.ui.LocalizedLabelUI>().localizationKey);
            run.NoErrors();
        }

        /// <summary>Spends level 1's two moves on the colour 2 and colour 3 matches its board holds, so its goal stays open.</summary>
        private static void MissTheGoal(GameRun run)
        {
            PlayerControlManager.Instance.OnSwap(At(3, 1), SquarePosition.Right);
            PlayerControlManager.Instance.OnSwap(At(0, 4), SquarePosition.Right);
            // The wait is on the popup, because the Fail state and the lost life are only checked
            // once it shows.
            run.Until(() => Object.FindObjectOfType<LevelOutOfMovesPopup>() != null);
        }

        [Fact]
        public void RunningOutOfMovesFailsTheLevelAndTheOfferAddsMoves()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            int lives = Project<LifeManager>().GetLife();
            // With the first offer off for the player's test group, the next one is offered.
            var offer = Project<OutOfMovesOfferManager>().GetOfferInfo(0);
            if (Project<FluxManager>().getTestGroup() == "A") offer.testGroupA = false; else offer.testGroupB = false;
            var logs = LoggedActions(() =>
            {
                MissTheGoal(run);
                // 1500 is the price of the offer that follows the one switched off for this
                // player's group.
                Assert.Equal("1500", Object.FindObjectOfType<LevelOutOfMovesPopup>().priceText.text);
                // Both groups are switched back on inside the body, after the price has been read,
                // and before the player gives up.
                offer.testGroupA = offer.testGroupB = true;
                Assert.Equal(BoardState.Fail, StateManager.Instance.state);
                // The life is already gone while the out-of-moves popup is still open, before the
                // player gives up.
                Assert.Equal(lives - 1, Project<LifeManager>().GetLife());
                Object.FindObjectOfType<LevelOutOfMovesPopup>().giveUpButton.onClick.Invoke();
            });
            Assert.Equal(2, logs[100002]["movesMade"]);
            run.ToMainScene();
            Assert.Equal(Match3ResultType.Lose, Project<Match3ResultTracker>().GetAllResults().Last().resultType);

            ToLevel(run);
            MissTheGoal(run);
            // The try count is 2 because the earlier failed attempt on this level counts too.
            Assert.Equal(2, Project<Match3ResultTracker>().GetTryCount());
            var popup = Object.FindObjectOfType<LevelOutOfMovesPopup>();
            // The first buy press comes before 1000 coins are added. The coin count is read after
            // the grant, so the 900 charge checked below belongs to the second press.
            popup.buyButton.onClick.Invoke();
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Coin, 1000), 0);
            int coins = Coins();
            popup.buyButton.onClick.Invoke();
            // A successful buy resumes play with five moves and an unlocked board.
            run.Until(() => LimitManager.Instance.GetRemainingMoves() == 5);
            Assert.Equal(coins - 900, Coins());
            Assert.False(StateManager.Instance.IsUserActionsLocked());
            run.NoErrors();
        }

        /// <summary>Makes the first swap that matches, trying every square with its right and upper neighbour.</summary>
        private static void AnyMatch()
        {
            // The move count read first stops the search after the first swap that spends a move.
            // A swap that makes no match leaves the count unchanged, so the loops go on trying.
            int moves = LimitManager.Instance.GetRemainingMoves();
            foreach (var square in BoardManager.Instance.ToList())
                foreach (var direction in new[] { SquarePosition.Right, SquarePosition.Up })
                    if (LimitManager.Instance.GetRemainingMoves() == moves)
                        PlayerControlManager.Instance.OnSwap(square.pos, direction);
        }

        [Fact]
        public void LevelsLoadByNumberAndRandomLevelsFollowTheLast()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            var levels = Project<LevelManager>();
            levels.LoadLevel(2);
            var model = levels.currentLevel;
            // Level 2's model holds 36 plus 108 squares. Some of them, such as (-3, 8), are of
            // type None.
            Assert.Equal(36 + 108, model.squares.Count);
            Assert.Equal(SquareType.None, At(-3, 8).squareModel.type);
            Assert.Equal(new[] { TargetType.Box, TargetType.Color2 }, TargetManager.Instance.currentTargets.Select(t => t.targetType));
            Assert.Equal(4, BoardManager.Instance.Count(s => s.HasObstacle()));
            Assert.Equal(20, LimitManager.Instance.GetRemainingMoves());
            Assert.Equal(4, LimitManager.Instance.GetBoardCount(ObstacleType.Box1));
            // With four Box1 on the board, neither the Box1 limit nor the area limits report as
            // reached. Color5 is the immediate drop type before any move.
            Assert.False(LimitManager.Instance.CheckBoardLimit(ObstacleType.Box1));
            Assert.False(LimitManager.Instance.CheckBoardAreaLimits());
            Assert.Equal(DropType.Color5, LimitManager.Instance.GetImmediateDropType());
            AnyMatch();
            // After one matching swap, two Color5 drops are on the board and no immediate drop
            // type remains.
            Assert.Equal(2, LimitManager.Instance.GetBoardCount(DropType.Color5));
            Assert.Equal(DropType.None, LimitManager.Instance.GetImmediateDropType());

            levels.LoadLevel(3);
            Assert.Single(levels.currentLevel.tutorials);
            Assert.Single(levels.currentLevel.portals);
            Assert.Equal(DropType.Color3, At(2, 0).squareModel.container.drop.type);

            levels.LoadLevel(13);
            Assert.NotEmpty(levels.currentLevelData.targets);
            // Once level 13 loads, every base square without an obstacle must hold a drop.
            Assert.All(BoardManager.Instance.Where(s => s.type == SquareType.Base && !s.HasObstacle()), s => Assert.True(s.HasDrop()));
            levels.GenerateRandomLevel();
            // A generated level must have one or two targets and between 15 and 30 moves.
            Assert.InRange(levels.currentLevelData.targets.Count, 1, 2);
            Assert.InRange(LimitManager.Instance.GetRemainingMoves(), 15, 30);

            // With the player's level at 13, random mode is on and GetLevelToLoad picks a level
            // from 1 to 12. The pick stays the same across calls and changes only after
            // OnLevelSuccess.
            Project<MockScoreManager>().SetLevelCheat(13);
            Assert.True(levels.IsRandomMode());
            int random = levels.GetLevelToLoad();
            Assert.InRange(random, 1, 12);
            Assert.Equal(random, levels.GetLevelToLoad());
            levels.OnLevelSuccess();
            Assert.NotEqual(random, levels.GetLevelToLoad());
            run.NoErrors();
        }

        [Fact]
        public void ABoosterSlotIsBoughtSelectedAndSpentOnTheFirstMove()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var enter = Project<PopupManager>().Show<LevelEnterPopup>();
            // The rainbow slot starts disabled. After the booster is unlocked and the view
            // updated, it must show the plus sign for buying.
            enter.Init(false);
            var slot = enter.rainbowItem;
            Assert.True(slot.disabledButton.gameObject.activeSelf);
            Project<UnlockManager>().Unlock(UnlockType.Booster, (int) BoosterType.Rainbow);
            slot.UpdateView();
            Assert.True(slot.plusObj.activeSelf);

            int coins = Coins();
            // With none owned, pressing the slot opens the shop. Buying costs 300 coins and brings
            // the count to 3, after which a second press selects the slot instead.
            slot.OnEnabledButtonClick();
            Object.FindObjectOfType<BoosterShopPopup>().buyButton.onClick.Invoke();
            Assert.Equal(coins - 300, Coins());
            run.Until(() => slot.boosterCountText.text == "3");
            slot.OnEnabledButtonClick();
            Assert.True(slot.IsSelected());
            enter.playButton.onClick.Invoke();

            run.Until(() => run.ActiveScene == "Match3Scene" && StateManager.Instance != null && !StateManager.Instance.IsUserActionsLocked());
            // Exactly one Rainbow drop must be on the board. Double-clicking it spends one of
            // level 1's two moves, and the inventory is left with 2 of the 3 boosters.
            var rainbow = BoardManager.Instance.Single(s => s.HasDrop() && s.container.drop.type == DropType.Rainbow);
            PlayerControlManager.Instance.OnDoubleClick(rainbow.pos);
            Assert.Equal(2, Project<InventoryManager>().GetValue(ExchangeType.Booster, (int) BoosterType.Rainbow));
            Assert.Equal(1, LimitManager.Instance.GetRemainingMoves());
            run.NoErrors();
        }

        [Fact]
        public void TheSettingsPanelTogglesMusicAndSoundAndQuitsTheLevel()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            var sounds = Project<com.calnero.sounds.SoundManager>();
            var panel = Object.FindObjectOfType<SettingsPanel>();
            panel.SettingsButtonClick();
            panel.MusicButtonClick();
            panel.SoundButtonClick();
            Assert.False(sounds.MusicEnable);
            Assert.False(sounds.SoundEnable);
            panel.Exit();
            run.ToMainScene();

            ToLevel(run);
            // After one move, Exit opens LevelQuitPopup with Time.timeScale at 0. Continuing
            // unlocks the board, and a second Exit reopens the popup for the quit.
            PlayerControlManager.Instance.OnSwap(At(3, 1), SquarePosition.Right);
            panel = Object.FindObjectOfType<SettingsPanel>();
            panel.Exit();
            var quit = Object.FindObjectOfType<LevelQuitPopup>();
            Assert.Equal(0, Time.timeScale);
            quit.continueButton.onClick.Invoke();
            Assert.False(StateManager.Instance.IsUserActionsLocked());
            panel.Exit();
            var logs = LoggedActions(() => Object.FindObjectOfType<LevelQuitPopup>().quitButton.onClick.Invoke());
            // movesMade is 1, for the single swap made before quitting.
            Assert.Equal(1, logs[100003]["movesMade"]);
            run.ToMainScene();
            Assert.Equal(Match3ResultType.Quit, Project<Match3ResultTracker>().GetAllResults().Last().resultType);
            run.NoErrors();
        }

        /// <summary>The board tools that the settings panel's music button opens as the debug UI.</summary>
        private static ActionSelectionPopup DebugTools()
        {
            var panel = Object.FindObjectOfType<SettingsPanel>();
            panel.SettingsButtonClick();
            panel.MusicButtonClick();
            return Object.FindObjectOfType<ActionSelectionPopup>();
        }

        [Fact]
        public void TheDebugUIsEraseToolClearsTheNextTappedSquareAndTheRandomDropToolFillsItAgain()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            // Each tool acts on the next tapped square. The tools popup is opened again for every
            // tool because choosing one closes it.
            DebugTools().EraseButtonClick();
            run.Tap(3, 1);
            Assert.True(At(3, 1).squareModel.IsEmpty());
            DebugTools().RandomDropButtonClick();
            run.Tap(3, 1);
            Assert.True(At(3, 1).squareModel.HasDrop());
            run.NoErrors();
        }

        [Fact]
        public void TheDebugUIsObstacleToolPlacesItOnEachTapOnASquareThatEraseAllClears()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            DebugTools().ChainButtonClick();
            // Two taps with the chain tool give the square two obstacle controllers, with Chain1
            // as its prior obstacle. A single tap with the erase tool then leaves the square
            // empty.
            run.Tap(3, 1);
            run.Tap(3, 1);
            var chain = ObstacleManager.Instance.GetPriorObstacle(At(3, 1));
            Assert.Equal(ObstacleType.Chain1, chain.type);
            Assert.Equal(2, ContainerManager.Instance.GetContainerController(At(3, 1)).obstacleControllers.Count);
            DebugTools().EraseButtonClick();
            run.Tap(3, 1);
            Assert.True(At(3, 1).squareModel.IsEmpty());
            run.NoErrors();
        }

        [Fact]
        public void ASecondTapOnTheSelectedSquareSetsOffItsPowerUp()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            // Two taps on (0, 0), which holds no power-up, spend no move. The bomb tool then puts
            // a bomb at (3, 1); after switching back to swap, two taps on it set it off and spend
            // one move.
            run.Tap(0, 0);
            run.Tap(0, 0);
            Assert.Equal(2, LimitManager.Instance.GetRemainingMoves());
            DebugTools().BombButtonClick();
            run.Tap(3, 1);
            DebugTools().SwapButtonClick();
            run.Tap(3, 1);
            run.Tap(3, 1);
            Assert.Equal(1, LimitManager.Instance.GetRemainingMoves());
            // The bomb counts as set off once the drop at (3, 1) is no longer of type Bomb.
            run.Until(() => At(3, 1).squareModel.container.drop.type != DropType.Bomb);
            run.NoErrors();
        }

        [Fact]
        public void ResultsDecideEasyAndHardMode()
        {
            var run = new GameRun().ToMainScene();
            var results = Project<Match3ResultTracker>();
            var score = Project<MockScoreManager>();
            // Twelve losses are recorded, but only the last 10 are kept.
            for (int i = 0; i < 12; i++) results.OnMatch3End(Match3ResultType.Lose, 0, 20);
            Assert.Equal(10, results.GetAllResults().Count);
            // With these losses, easy mode is off at level 1 and on at level 30. A registered win
            // time turns it off again.
            Assert.False(results.IsEasyModeAvailable());
            score.SetLevelCheat(30);
            Assert.True(results.IsEasyModeAvailable());
            results.RegisterWinTime();
            Assert.False(results.IsEasyModeAvailable());
            score.SetLevelCheat(50);
            Assert.False(results.IsHardModeAvailable());
            // Hard mode is not offered at level 50 here, but SetHardMode forces it with a hardness
            // factor of 15. The next level loaded must then be in hard mode.
            results.SetHardMode();
            Assert.Equal(15, results.GetHardnessFactor());
            ToLevel(run);
            Assert.True(Project<LevelManager>().IsHardMode());
            run.NoErrors();
        }

        [Fact]
        public void ALevelsTutorialIsMadeByItsTypeAndAllowsOnlyItsSwap()
        {
            var run = new GameRun().ToMainScene();
            Project<MockScoreManager>().SetLevelCheat(3);
            ToLevel(run);
            // Level 3 shows the super-hard marker through LevelDifficultyGameObjectEnabler.
            Assert.True(Object.FindObjectOfType<LevelDifficultyGameObjectEnabler>().superHardLevelObj.activeSelf);
            var factory = Scene<TutorialFactory>();
            // The factory must build the tutorial class matching each type.
            Assert.IsType<TutorialHammer>(factory.Create(new TutorialModel(TutorialType.Hammer)));
            Assert.IsType<TutorialDoubleClick>(factory.Create(new TutorialModel(TutorialType.DoubleClick)));
            Assert.True(Match3TutorialManager.Instance.HasTutorial());
            // While the tutorial runs, a swap other than its own leaves all 15 moves unspent. The
            // tutorial's own swap, (2, 1) downward, spends one.
            PlayerControlManager.Instance.OnSwap(At(3, 1), SquarePosition.Right);
            Assert.Equal(15, LimitManager.Instance.GetRemainingMoves());
            PlayerControlManager.Instance.OnSwap(At(2, 1), SquarePosition.Down);
            Assert.Equal(14, LimitManager.Instance.GetRemainingMoves());
            run.Until(() => !Match3TutorialManager.Instance.HasTutorial());
            run.NoErrors();
        }

        /// <summary>Sets the player's level, as winning the one before does, and loads the level the player is on.</summary>
        private static void PlayOn(int level)
        {
            Project<MockScoreManager>().SetLevelCheat(level);
            // The level is loaded through GetLevelToLoad rather than by number, so it goes through
            // the same choice the game makes for the player's level.
            Project<LevelManager>().LoadLevel(Project<LevelManager>().GetLevelToLoad());
        }

        [Fact]
        public void PlayingOnReachesEachBoardPartAndItsLevelPlaysIt()
        {
            var run = ToLevel(new GameRun().ToMainScene());
            var levels = Project<LevelManager>();
            var kinds = new HashSet<ObstacleType>();
            // Levels 4 to 12 must each load under their own number. The obstacle kinds from each
            // level's data and from its board are collected into one set.
            for (int n = 4; n <= 12; n++)
            {
                PlayOn(n);
                Assert.Equal(n, levels.currentLevelNo);
                kinds.UnionWith(levels.currentLevelData.squares.SelectMany(s => s.obstacles).Select(o => o.obstacleType));
                kinds.UnionWith(BoardManager.Instance.Where(s => s.HasObstacle()).SelectMany(s => s.container.obstacles).Select(o => o.type));
            }
            // A wall, biscuit, jam, carpet, a block's placeholder, the box and the other obstacle kinds.
            Assert.Equal(15, kinds.Count);

            // Each of these levels is played with the swap of (1, 0) upward. On 5 the Gnome goal
            // then reads 1 with no gnomes left, on 7 play moves on to board area 1, and on 8 the
            // Box1 level count reads 1.
            PlayOn(5);
            PlayerControlManager.Instance.OnSwap(At(1, 0), SquarePosition.Up);
            Assert.Equal(1, Goal(TargetType.Gnome));
            Assert.Empty(GnomeManager.Instance.GetGnomes());
            PlayOn(7);
            PlayerControlManager.Instance.OnSwap(At(1, 0), SquarePosition.Up);
            run.Until(() => BoardManager.Instance.activeBoardAreaIndex == 1);
            PlayOn(8);
            PlayerControlManager.Instance.OnSwap(At(1, 0), SquarePosition.Up);
            Assert.Equal(1, LimitManager.Instance.GetLevelCount(ObstacleType.Box1));

            run.NoErrors();
        }

        /// <summary>Plays a move by taps, as a player would: the tutorial's swap, a power-up's square twice,
        /// or else the swap among the board's hints that does most for the goals (their colour, or goal
        /// pieces on or beside the matched squares).</summary>
        private static void TapAMove(GameRun run)
        {
            // Swap taps the first square and then the second. Given the same square twice, it taps
            // a power-up to set it off.
            void Swap(SquarePosition a, SquarePosition b) { run.Tap(a.col, a.row); run.Tap(b.col, b.row); }
            // The power-up hint is looked up first, and ValidatePosition on the result decides
            // whether one was found.
            var powerUp = HintManager.Instance.FindPowerUpHint();
            if (Match3TutorialManager.Instance.HasTutorial())
                Swap(Project<LevelManager>().currentLevel.tutorials[0].primaryPosition, Project<LevelManager>().currentLevel.tutorials[0].secondaryPosition);
            else if (BoardManager.Instance.ValidatePosition(powerUp))
                Swap(powerUp, powerUp);
            else
            {
                // Piece counts a square as a goal piece when it has an obstacle or GnomeManager
                // reports ice on it.
                bool Piece(SquarePosition p) { return p.squareModel.HasObstacle() || GnomeManager.Instance.GetIceObstacle(p) != null; }
                // Worth starts from the template's priority. It adds 100 when the moved drop's
                // type, cast to a target, is a goal that can still take more, and 10 for every
                // piece on or beside each matched square. A piece beside two matched squares
                // counts twice. For example, priority 5 on a goal colour with two pieces beside
                // the match scores 5 + 100 + 20 = 125. Matched squares are placed at mainPos plus
                // each template position minus offsetPosition.
                int Worth(HintManager.FittedHintTemplate h) => h.template.priority + (TargetManager.Instance.CanAdd((TargetType) h.primaryPos.squareModel.container.drop.type) ? 100 : 0) +
                    h.template.positions.Select(p => h.mainPos + p - h.offsetPosition).Sum(m => SquarePosition.FourNeighbours.Append(SquarePosition.Self).Count(d => Piece(m + d)) * 10);
                var best = HintManager.Instance.FindAllSwapHints().OrderByDescending(Worth).FirstOrDefault();
                // When no hint exists nothing is tapped, and the caller tries again on a later
                // frame.
                if (best != null) Swap(best.primaryPos, best.mainPos);
            }
        }

        [Fact]
        public void PlayingOnByTapsWinsEachLevelAndThenRandomOnes()
        {
            var run = new GameRun().ToMainScene();
            Random.InitState(1);
            // Play waits a frame before pressing the popup's play button and another frame after
            // it.
            void Play(Component popup) { run.Frames(1); Click(popup, "PlayButton"); run.Frames(1); }
            // Levels 1 to 13 are played in turn. At 13, NoStarPopup leads to NoLevelPopup, whose
            // play button must also be pressed before the level-enter popup appears.
            for (int level = 1; level <= 13; level++)
            {
                // The café goes on as a player taps through it, paying tasks, until the to-do tab offers a level.
                run.Until(() =>
                {
                    Object.FindObjectOfType<DialogWindow>()?.NextButton.onClick.Invoke();
                    Object.FindObjectOfType<EpisodeCompletePopup>()?.OnPointerClick(null);
                    if (Object.FindObjectOfType<NewspaperPopup>() != null) Click(Object.FindObjectOfType<NewspaperPopup>(), "ClaimButton");
                    // The tasks popup is opened only when no cutscene runs. While it is open, its
                    // first task is pressed, which either pays for a task or, with too few stars,
                    // brings up NoStarPopup and ends the wait.
                    if (!Scene<CutsceneManager>().IsAnyCutsceneRunning() && !Project<PopupManager>().IsOpen<TasksPopup>()) Click(Object.FindObjectOfType<Hud>(), "TasksButton");
                    else if (Object.FindObjectOfType<TaskItem>() != null) Click(Object.FindObjectOfType<TaskItem>(), "Button");
                    return Object.FindObjectOfType<NoStarPopup>() != null;
                }, 3000, 1f);
                int coins = Coins();
                Play(Object.FindObjectOfType<NoStarPopup>());
                if (level == 13) Play(Object.FindObjectOfType<NoLevelPopup>());
                Object.FindObjectOfType<LevelEnterPopup>().playButton.onClick.Invoke();
                run.Until(() => run.ActiveScene == "Match3Scene" && StateManager.Instance != null && LimitManager.Instance.CanMove());
                run.Until(() =>
                {
                    // Running out of moves fails the test at once. A move is tapped only when the
                    // board is unlocked and no animation is registered, so taps never land while a
                    // cascade runs.
                    Assert.Null(Object.FindObjectOfType<LevelOutOfMovesPopup>());
                    if (!StateManager.Instance.IsUserActionsLocked() && AnimationTracker.Instance.GetRegisteredAnimaitonCount() == 0) TapAMove(run);
                    return Object.FindObjectOfType<LevelSuccessPopup>() != null;
                }, 5000);
                var result = Project<Match3ResultTracker>().GetAllResults().Last();
                Assert.Equal(Match3ResultType.Win, result.resultType);
                // Level 1 skips the leftover moves; past it each move left pays a coin.
                int extra = Project<LevelManager>().currentLevelNo > 1 ? result.remainingMove : 0;
                Assert.Equal(extra.ToString(), TargetManager.Instance.targetsView.coinText.text);
                Assert.True(Coins() >= coins + 50 + extra);
                Object.FindObjectOfType<LevelSuccessPopup>().continueButton.onClick.Invoke();
                // The player's level is expected to stop at 13, since the random level played at
                // 13 leaves it there.
                run.ToMainScene().Until(() => Project<MockScoreManager>().GetLevel() == System.Math.Min(level + 1, 13));
            }
            // On a board of ten squares or fewer no power-up is made of the moves left, and the win pays at once.
            ToLevel(run);
            // A three by three board with a Color1 goal of three and colours 2 to 4 in its drop
            // set is loaded as editor data. The upward swap at its centre then completes the goal.
            var board = BoardTests.Rows("313", "121", "343");
            board.targets[0] = new TargetData(TargetType.Color1, 3);
            board.dropSet.dropTypes.AddRange(new[] { DropType.Color2, DropType.Color3, DropType.Color4 });
            Project<LevelManager>().editorLevelData = board;
            Project<LevelManager>().LoadFromEditor();
            PlayerControlManager.Instance.OnSwap(At(1, 1), SquarePosition.Up);
            run.Until(() => Object.FindObjectOfType<LevelSuccessPopup>() != null);
            run.NoErrors();
        }

        [Fact]
        public void NoStarAndNoLevelPopupsPlayOrCloseAsTheLevelAndLivesAllow()
        {
            var run = new GameRun().ToMainScene().FinishCutscene();
            var popups = Project<PopupManager>();
            // Tap waits a frame before pressing the named child button and two frames after, so
            // the result can be read.
            void Tap(BasePopup popup, string button)
            {
                run.Frames(1);
                popup.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                run.Frames(2);
            }

            // Closing NoStarPopup must leave the tasks popup open.
            Tap(popups.Show<NoStarPopup>(), "CloseButton");
            Assert.True(popups.IsOpen<TasksPopup>());
            popups.Hide<TasksPopup>();
            Project<MockScoreManager>().SetLevelCheat(2);
            // At level 2, the play button opens a level-enter popup showing the hard marker.
            Tap(popups.Show<NoStarPopup>(), "PlayButton");
            Assert.True(Object.FindObjectOfType<LevelEnterPopup>().GetComponent<LevelDifficultyGameObjectEnabler>().hardLevelObj.activeSelf);
            popups.Hide<LevelEnterPopup>();

            // After SpendLife(5, 0), the play button on NoLevelPopup must open LivesPopup instead.
            Project<LifeManager>().SpendLife(5, 0);
            Tap(popups.Show<NoLevelPopup>(), "PlayButton");
            Assert.True(popups.IsOpen<LivesPopup>());
            popups.Hide<LivesPopup>();
            // At level 13, NoStarPopup's play button must open NoLevelPopup, and its OK button
            // must leave no popup open.
            Project<MockScoreManager>().SetLevelCheat(13);
            Tap(popups.Show<NoStarPopup>(), "PlayButton");
            Assert.True(popups.IsOpen<NoLevelPopup>());
            Tap(Object.FindObjectOfType<NoLevelPopup>(), "OkButton");
            Assert.False(popups.IsAnyPopupOpen());
            run.NoErrors();
        }
    }
}
