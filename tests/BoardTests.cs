/*
 * Integration tests that drive a real game run through the match-3 board. Each test opens the
 * Match3 scene with Open, then builds levels from text rows with Rows, adds obstacles with Put and
 * goals, and swaps in each level with Load. It then plays through PlayerControlManager or the
 * booster buttons and asserts on the managers' singletons. Run.Until and run.Frames advance the
 * game between a move and its results. Levels loaded later in a test replace earlier ones in the
 * same scene, and every test ends with run.NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Match3;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRunScenes;

namespace Game.Tests
{
    public class BoardTests
    {
        private static SquarePosition At(int x, int y) { return SquarePosition.New(x, y); }

        /// <summary>Opens the level the player is on and waits until the board takes moves.</summary>
        private static GameRun Open()
        {
            var run = new GameRun().ToMainScene();
            Project<LoadingManager>().LoadMatch3Scene();
            run.Until(() => run.ActiveScene == "Match3Scene" && StateManager.Instance != null && LimitManager.Instance.CanMove());
            // This wait must come second: it dereferences StateManager.Instance, which only the
            // first wait has seen to be non-null.
            run.Until(() => !StateManager.Instance.IsUserActionsLocked());
            return run;
        }

        /// <summary>A board as the level editor hands it over: rows from the top, whose squares spawn; a
        /// digit is a drop of that colour, h v b p r a power-up, '_' an empty square, '.' a hole. New drops
        /// are colour 6 and almonds in turn, each column a turn after its neighbour, so they never line up
        /// alone; the gnome goal stays open.</summary>
        internal static LevelData Rows(params string[] rows)
        {
            // The width comes from the first row, so a shorter later row makes the indexing below
            // throw. The moveLimit of 20 is what the tests' remaining-move asserts of 19 and 20
            // count from.
            var data = new LevelData { width = rows[0].Length, height = rows.Length, moveLimit = 20, dropSet = new DropSet() };
            data.dropSet.dropTypes.Add(DropType.Color6);
            // This gnome goal is always targets[0]. Its icon comes first in the goal-icons test,
            // and the orange-event test replaces it.
            data.targets.Add(new TargetData(TargetType.Gnome, 1));
            for (int y = 0; y < data.height; y++)
                for (int x = 0; x < data.width; x++)
                {
                    // y counts up from the bottom while the strings go top down, so in Rows("12",
                    // "34") square (0,0) holds '3' and (0,1) holds '1'.
                    char c = rows[data.height - 1 - y][x];
                    var square = new SquareData(x, y, c == '.' ? SquareType.None : SquareType.Base) { spawn = y == data.height - 1, spawnPattern = new List<DropType> { DropType.Color6, DropType.Almond } };
                    // Even columns spawn Color6 first and odd columns spawn Almond first, so
                    // neighbouring columns are a turn apart.
                    if (x % 2 == 1) square.spawnPattern.Reverse();
                    // The character's index is the DropType value: '1' gives 1. '_' gives 0, and
                    // '.' or any unlisted character gives -1; neither sets a drop.
                    int drop = "_123456?hvbpr".IndexOf(c);
                    if (drop > 0) square.drop = new DropData((DropType) drop);
                    data.squares.Add(square);
                }
            return data;
        }

        private static void Put(LevelData data, int x, int y, ObstacleType obstacle)
        {
            // Single throws if no square has these coordinates. Repeated calls stack obstacles on
            // one square, as the hit-order test does with Biscuit1 and Box1.
            data.squares.Single(s => s.x == x && s.y == y).obstacles.Add(new ObstacleData(obstacle));
        }

        private static void Load(LevelData data)
        {
            // LoadFromEditor reads editorLevelData, so the data must be set before the call.
            Project<LevelManager>().editorLevelData = data;
            Project<LevelManager>().LoadFromEditor();
        }

        /// <summary>Taps the booster's button, with one in stock.</summary>
        private static void Select(BoosterItem button, BoosterType booster)
        {
            // This adds one booster to the stock on every call, so repeated hammers never run out.
            // UpdateView lets the button see that stock before it is clicked.
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Booster, (int) booster, 1), 0);
            button.UpdateView();
            button.OnEnabledButtonClick();
        }

        /// <summary>Taps the hammer button, then the square.</summary>
        private static void Hammer(SquarePosition position)
        {
            Select(BoosterManager.Instance.hammerUIitem, BoosterType.Hammer);
            PlayerControlManager.Instance.OnClick(position);
        }

        private static ObstacleController View(int x, int y)
        {
            // Single throws unless the square has exactly one obstacle controller.
            return ContainerManager.Instance.GetContainerController(At(x, y)).obstacleControllers.Values.Single();
        }

        private static ObstacleType? Top(int x, int y) { return ObstacleManager.Instance.GetPriorObstacle(At(x, y))?.type; }

        private static DropType Drop(int x, int y) { return At(x, y).squareModel.container.drop.type; }

        /// <summary>Whether an effect on the board plays the state.</summary>
        private static bool Played(string state)
        {
            // Only layer 0 of each Animator under animationsRoot is checked.
            return BoardManager.Instance.animationsRoot.GetComponentsInChildren<Animator>().Any(a => a.GetCurrentAnimatorStateInfo(0).IsName(state));
        }

        [Fact]
        public void ObstaclesAreMadeFromTheLevelAndEachTakesItsHits()
        {
            var run = Open();
            // The ten obstacles fill the bottom row and the bottom-right of the middle row: (0,1)
            // holds drop 1 under Honey6, and (1,1) holds drop 2 under Chain1.
            var data = Rows("11211", "12___", "_____");
            ObstacleType[] kinds =
            {
                ObstacleType.Box1, ObstacleType.Garland1, ObstacleType.Garland3, ObstacleType.Bowl2, ObstacleType.Candle1,
                ObstacleType.Honey6, ObstacleType.Chain1, ObstacleType.Coconut1, ObstacleType.Barrel1, ObstacleType.BreadsterDouble2,
            };
            // Item i goes to column i % 5 and row i / 5: for example Honey6 (i = 5) lands at
            // (0,1), and BreadsterDouble2 (i = 9) at (4,1).
            for (int i = 0; i < kinds.Length; i++) Put(data, i % 5, i / 5, kinds[i]);
            data.targets.AddRange(new[] { new TargetData(TargetType.Box, 1), new TargetData(TargetType.Candle, 1), new TargetData(TargetType.Breadster, 1) });
            Load(data);
            // The view types are named after the obstacle family without its level, so Garland1
            // and Garland3 both give a Garland controller.
            Assert.Equal(new[] { "Box", "Garland", "Garland", "Bowl", "Candle", "Honey", "Chain", "Coconut", "Barrel", "Breadster" },
                Enumerable.Range(0, 10).Select(i => View(i % 5, i / 5).GetType().Name.Replace("ObstacleController", "")));

            // One hit lowers the bowl from Bowl2 to Bowl1.
            Hammer(At(3, 0));
            Assert.Equal(ObstacleType.Bowl1, Top(3, 0));
            run.Frames(10);
            // Swapping (2,2) right turns the top row 11211 into 11121, a match that uses a move;
            // after that move the bowl is back at Bowl2.
            PlayerControlManager.Instance.OnSwap(At(2, 2), SquarePosition.Right);
            run.Until(() => Top(3, 0) == ObstacleType.Bowl2);

            Hammer(At(0, 0));
            Assert.Null(Top(0, 0));
            Assert.Equal(1, Goal(TargetType.Box));

            // Only the garland at (1,0) is hit, yet ten frames later (2,0) has no obstacle either.
            Hammer(At(1, 0));
            run.Frames(10);
            Assert.Null(Top(2, 0));

            // The controller is taken before the hit so its animator can still be read once the
            // candle is collected.
            var candle = View(4, 0);
            Hammer(At(4, 0));
            Assert.Equal(1, Goal(TargetType.Candle));
            Assert.True(candle.animator.GetCurrentAnimatorStateInfo(0).IsName("Candle1Collect"));

            Hammer(At(0, 1));
            Assert.Equal(ObstacleType.Honey5, Top(0, 1));
            Assert.True(BoardManager.Instance.IsLocked(At(0, 1)));
            // The sound object is found right after the honey hit, while the square is still
            // locked; twenty frames later the square is free and the sound object is inactive.
            var sound = Object.FindObjectOfType<AudioSourceDespawner>();
            run.Frames(20);
            Assert.False(BoardManager.Instance.IsLocked(At(0, 1)));
            Assert.False(sound.gameObject.activeSelf);
            Hammer(At(0, 1));
            Assert.Contains(BoardManager.Instance.animationsRoot.Cast<Transform>(), t => t.name.StartsWith("Bee"));

            // Each of the three squares gets its own hammer hit.
            foreach (int x in new[] { 1, 2, 3 }) Hammer(At(x, 1));
            Assert.True(Played("Chain1") && Played("Coconut1"));
            Assert.All(new[] { Top(1, 1), Top(2, 1), Top(3, 1) }, Assert.Null);

            // The renderer is taken before the hit, and after one hit its sortingOrder is 15000.
            // The Breadster goal stays at 0 until the game has run on.
            var toaster = View(4, 1).GetComponent<SpriteRenderer>();
            Hammer(At(4, 1));
            Assert.Equal(15000, toaster.sortingOrder);
            Assert.Equal(ObstacleType.BreadsterDouble1, Top(4, 1));
            Assert.Equal(0, Goal(TargetType.Breadster));
            run.Until(() => Goal(TargetType.Breadster) == 1);

            // In this 3×3 board, eight drops of colour 1 ring a BlackBox1 on an empty centre
            // square.
            data = Rows("111", "1_1", "111");
            Put(data, 1, 1, ObstacleType.BlackBox1);
            data.targets.Add(new TargetData(TargetType.Color1, 20));
            Load(data);
            Hammer(At(1, 1));
            // Hammering the black box must clear all eight ring drops, so the Color1 goal reaches
            // 8; the board must then refill every square.
            run.Until(() => Goal(TargetType.Color1) == 8 && !StateManager.Instance.IsUserActionsLocked());
            Assert.All(BoardManager.Instance, s => Assert.True(s.HasDrop()));
            run.NoErrors();
        }

        [Fact]
        public void AFallThatLinesUpThreeClearsThemInTheSameMove()
        {
            var run = Open();
            var data = Rows("341", "422", "214", "233");
            data.targets.Add(new TargetData(TargetType.Color3, 5));
            Load(data);
            // Swapping (0,2) right puts a 2 there, which lines up the 2s at y = 0, 1 and 2 in
            // column 0. After they clear, the 3 from (0,3) falls to (0,0) and makes the bottom row
            // 333, so the same move gives three Color3 and spends one of the 20 moves.
            PlayerControlManager.Instance.OnSwap(At(0, 2), SquarePosition.Right);
            Assert.Equal(3, Goal(TargetType.Color3));
            Assert.Equal(19, LimitManager.Instance.GetRemainingMoves());
            run.NoErrors();
        }

        private static string Column(int x, int height)
        {
            // This joins the numeric drop types from the bottom up, with 0 for a square without a
            // drop.
            return string.Concat(Enumerable.Range(0, height).Select(y => At(x, y).squareModel.HasDrop() ? (int) Drop(x, y) : 0));
        }

        [Fact]
        public void DropsFallStraightThenAsideThenThroughPortalsAndWallsStopThem()
        {
            var run = Open();
            // Box1 at (1,2) sits on an empty square and blocks column 1. The empty square (1,1)
            // below it is therefore filled sideways from (0,2), and that drop's path is marked
            // isSide.
            var data = Rows("555", "2_.", "1_.", "345");
            Put(data, 1, 2, ObstacleType.Box1);
            Load(data);
            var searcher = new GravityPathSearcher();
            Assert.Equal(At(0, 2), searcher.FindPathForEmpty(At(1, 1)));
            var path = searcher.FindPathForMovable(At(0, 2));
            Assert.True(path.isSide);
            Assert.Equal(At(1, 1), path.to);
            Hammer(At(1, 0));
            Assert.Equal("32613", Column(0, 4));
            Assert.Equal("1505", Column(1, 4));

            // A drop over one that falls into an empty square resting on a hole waits to follow it straight down.
            data = Rows("2_", "1_", "_1", ".1");
            Put(data, 1, 3, ObstacleType.Box1);
            Load(data);
            Assert.Null(searcher.FindPathForMovable(At(0, 3)));

            // The portal takes drops from (0,0) to (1,2), the top of column 1.
            data = Rows("1_", "2_", "34");
            data.portals.Add(new PortalData { inX = 0, inY = 0, outX = 1, outY = 2 });
            Load(data);
            Assert.Equal(At(0, 0), searcher.FindPathForEmpty(At(1, 1)));
            Assert.Null(searcher.FindPathForMovable(At(0, 2)));
            Hammer(At(1, 0));
            Assert.Equal("6136", Column(0, 3));
            // Column 1 reads 321 bottom up, which are column 0's starting drops 3, 2, 1 after they
            // pass through the portal.
            Assert.Equal("321", Column(1, 3));

            // The same data, still holding the portal, gets a WallDown on the portal's exit
            // square. This turns off the portal feed, so (1,1) is filled sideways from (0,2)
            // again.
            Put(data, 1, 2, ObstacleType.WallDown);
            Load(data);
            Assert.Equal(At(0, 2), searcher.FindPathForEmpty(At(1, 1)));
            Assert.Equal(At(1, 1), searcher.FindPathForMovable(At(0, 2)).to);
            run.NoErrors();
        }

        [Fact]
        public void WallsStandBetweenSquaresBlockSwapsAndBreakInABlastsRings()
        {
            var run = Open();
            // The bomb sits at the centre, (2,2). It has a WallUp, and the square above it, (2,3),
            // has both a WallRight and a WallUp; (0,0) has a WallRight far from the bomb.
            var data = Rows("12121", "21212", "12b12", "21212", "12121");
            Put(data, 2, 2, ObstacleType.WallUp);
            Put(data, 2, 3, ObstacleType.WallRight);
            Put(data, 2, 3, ObstacleType.WallUp);
            Put(data, 0, 0, ObstacleType.WallRight);
            Load(data);
            var walls = WallManager.Instance;
            Assert.True(walls.IsWallBlockingBetween(At(2, 3), At(2, 2)));
            Assert.False(walls.IsWallBlockingBetween(At(2, 2), At(1, 2)));
            Assert.Equal(1, walls.wallConnectorsController.transform.childCount);

            // WallRight on (2,3) blocks this swap, so no move is spent.
            PlayerControlManager.Instance.OnSwap(At(2, 3), SquarePosition.Right);
            Assert.Equal(20, LimitManager.Instance.GetRemainingMoves());

            PlayerControlManager.Instance.OnDoubleClick(At(2, 2));
            run.Frames(10);
            Assert.False(walls.IsWallBlockingBetween(At(2, 2), At(2, 3)) || walls.IsWallBlockingBetween(At(2, 3), At(3, 3)) || walls.IsWallBlockingBetween(At(2, 3), At(2, 4)));
            // The wall at (0,0) is outside the blast and stays.
            Assert.True(walls.IsWallBlockingBetween(At(0, 0), At(1, 0)));
            Assert.Equal(0, walls.wallConnectorsController.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            run.NoErrors();
        }

        [Fact]
        public void HitsGoToTheBlockThenTheObstacleThenTheIceAndNeighbourHitsStopAtWalls()
        {
            var run = Open();
            // WallDown at (0,2) stands between the top row and the box at (0,1). Square (1,1) has
            // a box over biscuit ice, and (2,1) holds drop 3 over biscuit ice. The cupcake block
            // is anchored at (3,0).
            var data = Rows("11211", "__3__", "...__");
            Put(data, 0, 1, ObstacleType.Box1);
            Put(data, 0, 2, ObstacleType.WallDown);
            Put(data, 1, 1, ObstacleType.Biscuit1);
            Put(data, 1, 1, ObstacleType.Box1);
            Put(data, 2, 1, ObstacleType.Biscuit1);
            data.blocks.Add(new BlockData { x = 3, y = 0, blockType = BlockType.CupcakeBlock, itemAmount = 3 });
            foreach (var goal in new[] { TargetType.Box, TargetType.Biscuit, TargetType.Cupcake, TargetType.Color3 }) data.targets.Add(new TargetData(goal, 3));
            Load(data);

            // The swap matches 1s at x = 0..2 of the top row. Through the wall, (0,1) keeps its
            // box, while the box at (1,1) breaks and leaves its ice; the ice at (2,1) is
            // untouched.
            PlayerControlManager.Instance.OnSwap(At(2, 2), SquarePosition.Right);
            Assert.Equal(ObstacleType.Box1, Top(0, 1));
            Assert.Equal(1, Goal(TargetType.Box));
            Assert.NotNull(GnomeManager.Instance.GetIceObstacle(At(1, 1)));
            Assert.NotNull(GnomeManager.Instance.GetIceObstacle(At(2, 1)));

            // One hammer hit on (2,1) clears the ice and collects its drop 3 as well.
            Hammer(At(2, 1));
            Assert.Null(GnomeManager.Instance.GetIceObstacle(At(2, 1)));
            Assert.Equal(1, Goal(TargetType.Biscuit));
            Assert.Equal(1, Goal(TargetType.Color3));

            // The hammered square (4,1) shows BlockPlaceholder as its top obstacle, and the hit
            // counts one cupcake.
            Hammer(At(4, 1));
            Assert.Equal(1, Goal(TargetType.Cupcake));
            Assert.Equal(ObstacleType.BlockPlaceholder, Top(4, 1));
            run.NoErrors();
        }

        [Fact]
        public void JamSpreadsOneSquareAfterEachMove()
        {
            var run = Open();
            // Jam1 is at (0,0), and its only neighbour square is (0,1), because (1,0) is a hole.
            var data = Rows("1121", "3...");
            Put(data, 0, 0, ObstacleType.Jam1);
            data.targets.Add(new TargetData(TargetType.Jam, 1));
            Load(data);
            // This swap lines up 111 in the top row and spends a move. The jam does not spread
            // during the match; it spreads afterwards, and the jam goal grows to 2 with the board
            // count.
            PlayerControlManager.Instance.OnSwap(At(2, 1), SquarePosition.Right);
            Assert.Null(Top(0, 1));
            run.Until(() => Top(0, 1) == ObstacleType.Jam1 && !BoardManager.Instance.IsLocked(At(0, 1)));
            Assert.Equal(2, LimitManager.Instance.GetBoardCount(ObstacleType.Jam1));
            Assert.Equal(2, TargetManager.Instance.GetTargetModel(TargetType.Jam).goal);
            run.NoErrors();
        }

        [Fact]
        public void APlaneStrikesTheBestTargetLaysCarpetAndCarriesABomb()
        {
            var run = Open();
            var data = Rows("12321", "2141_", "12321", "21412", "p2321");
            Put(data, 4, 3, ObstacleType.Box1);
            Put(data, 0, 0, ObstacleType.Carpet1);
            data.targets.AddRange(new[] { new TargetData(TargetType.Box, 1), new TargetData(TargetType.Carpet, 9) });
            Load(data);
            // From the plane at (0,0), the best target is the box at (4,3).
            Assert.Equal(At(4, 3), PowerUpManager.Instance.planeConsumer.GetTargetForPlane(At(0, 0)));
            PlayerControlManager.Instance.OnDoubleClick(At(0, 0));
            run.Until(() => Goal(TargetType.Box) == 1);
            // The carpet spreads from (0,0) to its neighbours (0,1) and (1,0) and to the plane's
            // target, giving 3 toward the Carpet goal.
            Assert.True(new[] { At(0, 1), At(1, 0), At(4, 3) }.All(CarpetManager.Instance.HasCarpet));
            Assert.Equal(3, Goal(TargetType.Carpet));

            data = Rows("12121", "2121_", "12121", "21212", "pb121");
            Put(data, 4, 3, ObstacleType.Box1);
            data.targets.AddRange(new[] { new TargetData(TargetType.Box, 1), new TargetData(TargetType.Color1, 30), new TargetData(TargetType.Color2, 30) });
            Load(data);
            // Swapping the plane at (0,0) with the bomb at (1,0) combines them. The box is still
            // reached, and the blast clears between 10 and 30 drops of colours 1 and 2.
            PlayerControlManager.Instance.OnSwap(At(0, 0), SquarePosition.Right);
            run.Until(() => Goal(TargetType.Box) == 1);
            Assert.InRange(Goal(TargetType.Color1) + Goal(TargetType.Color2), 10, 30);

            // Two planes on a board of two squares: all three planes of the combo take off, though the last finds only the combo's square.
            Load(Rows("pp"));
            PlayerControlManager.Instance.OnSwap(At(0, 0), SquarePosition.Right);
            run.Frames(3);
            Assert.Equal(3, BoardManager.Instance.animationsRoot.GetComponentsInChildren<Animator>().Count(a => a.GetCurrentAnimatorStateInfo(0).IsName("PlaneCombo")));
            run.NoErrors();
        }

        [Fact]
        public void HintsShowASwapAComboOrATapAskForAShuffleAndSuggestTheHammerOnTheLastMove()
        {
            var run = Open();
            Load(Rows("2343", "1121"));
            // Moving the 1 at (3,0) left to (2,0) gives 111 with (0,0) and (1,0), which the hint
            // reports as its secondary squares.
            var hint = HintManager.Instance.FindSwapHint();
            Assert.Equal(new[] { At(3, 0), At(2, 0) }, new[] { hint.primaryPosition, hint.targetPosition });
            Assert.Equal(new[] { At(0, 0), At(1, 0) }, hint.secondaryPositions.OrderBy(p => p.col));
            run.Until(() => Played("Tip"));

            // The two adjacent power-ups at (0,1) and (1,1) are offered as a combo.
            Load(Rows("hv34", "3412"));
            var combo = HintManager.Instance.FindComboHint();
            Assert.Equal(new[] { At(0, 1), At(1, 1) }, new[] { combo.primary, combo.secondary }.OrderBy(p => p.col));

            Load(Rows("b234", "3412"));
            var bomb = ContainerManager.Instance.GetContainerController(At(0, 1)).dropController;
            run.Until(() => bomb.animator.GetCurrentAnimatorStateInfo(0).IsName("Hint"));

            // No swap makes a match on this board, so the shuffle canvas must show with input
            // locked, then hide and unlock.
            Load(Rows("1234", "3412"));
            Assert.False(HintManager.Instance.AnySwapLeft());
            var shuffle = ShuffleManager.Instance.shuffleCanvas.gameObject;
            run.Until(() => shuffle.activeSelf && StateManager.Instance.IsUserActionsLocked());
            run.Until(() => !shuffle.activeSelf && !StateManager.Instance.IsUserActionsLocked());

            // This board has a single move and a box on (1,1). The hammer is put in stock before
            // Load, so the hint for it can show.
            var data = Rows("2343", "1121");
            data.moveLimit = 1;
            Put(data, 1, 1, ObstacleType.Box1);
            data.targets.Add(new TargetData(TargetType.Box, 1));
            Project<InventoryManager>().Process(new ExchangeData(ExchangeType.Booster, (int) BoosterType.Hammer, 1), 0);
            Load(data);
            run.Until(() => BoosterManager.Instance.hammerHint.activeSelf);
            run.NoErrors();
        }

        private static Vector2 OnScreen(SquarePosition position)
        {
            return Camera.main.WorldToScreenPoint(BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        private static TutorialData Step(TutorialType type, int x, int y)
        {
            var point = new TutorialPositionData(x, y);
            // The list initializer adds point to positions; it does not replace the list. The
            // secondary square is always the one above.
            return new TutorialData(type) { primaryPosition = point, secondaryPosition = new TutorialPositionData(x, y + 1), arrowPosition = point, positions = { point } };
        }

        [Fact]
        public void EachTutorialAllowsOnlyItsActionAndPointsAtItsSquares()
        {
            var run = Open();
            var data = Rows("b234", "3412");
            data.tutorials.AddRange(new[] { Step(TutorialType.DoubleClick, 0, 1), Step(TutorialType.ClickToContinue, 0, 0),
                Step(TutorialType.Hammer, 2, 0), Step(TutorialType.RainbowHammer, 3, 0), Step(TutorialType.Swap, 1, 0) });
            Load(data);
            var tutorials = Match3TutorialManager.Instance;
            var arrow = tutorials.tutorialArrowController;
            // The canvases are sized to the screen so the pointer positions asserted below can
            // equal OnScreen's screen points.
            foreach (var canvas in new[] { arrow.tutorialCanvasRt, tutorials.tutorialSwapHandController.tutorialCanvasRt, tutorials.tutorialDoubleClickHandController.tutorialCanvasRt })
                canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
            // The swap is only tried with the square above p, as each Step's secondary square is.
            System.Func<SquarePosition, bool> anyAction = p => tutorials.IsDoubleClickActionAllowed(p) || tutorials.IsClickActionAllowed(p) ||
                tutorials.IsSwapActionAllowed(p, p + SquarePosition.Up) || tutorials.IsBoosterSelectionAllowed();
            tutorials.StartTutorials();

            Assert.True(tutorials.IsDoubleClickActionAllowed(At(0, 1)));
            Assert.False(anyAction(At(1, 1)) || tutorials.IsClickActionAllowed(At(0, 1)));
            Assert.Equal(OnScreen(At(0, 1)), tutorials.tutorialDoubleClickHandController.rectTransform.anchoredPosition);
            Assert.Equal((Vector3) BoardManager.Instance.SquarePositionToRealGlobalPosition(At(0, 1)), tutorials.tutorialFadeController.GetComponentsInChildren<SpriteMask>().Single().transform.position);
            PlayerControlManager.Instance.OnDoubleClick(At(0, 1));
            run.Frames(10);

            // During the ClickToContinue step, nothing is allowed on the board; only the bubble
            // button moves on.
            Assert.False(anyAction(At(0, 0)));
            tutorials.tutorialBubbleController.button.onClick.Invoke();

            // The hammer step first allows only choosing the booster; the click on (2,0) is
            // allowed once the hammer is selected.
            Assert.True(tutorials.IsBoosterSelectionAllowed());
            Assert.False(tutorials.IsClickActionAllowed(At(2, 0)));
            Select(BoosterManager.Instance.hammerUIitem, BoosterType.Hammer);
            Assert.True(tutorials.IsClickActionAllowed(At(2, 0)));
            Assert.False(anyAction(At(1, 0)));
            Assert.Equal(OnScreen(At(2, 0)), arrow.GetComponent<RectTransform>().anchoredPosition);
            PlayerControlManager.Instance.OnClick(At(2, 0));

            Select(BoosterManager.Instance.rainbowHammerUIitem, BoosterType.RainbowHammer);
            Assert.True(tutorials.IsClickActionAllowed(At(3, 0)));
            Assert.False(anyAction(At(2, 0)));
            PlayerControlManager.Instance.OnClick(At(3, 0));

            // The swap step is checked from its secondary square, (1,1), down to (1,0), and the
            // hand is placed on (1,1).
            Assert.True(tutorials.IsSwapActionAllowed(At(1, 1), At(1, 0)));
            Assert.False(anyAction(At(0, 0)) || tutorials.IsDoubleClickActionAllowed(At(1, 0)));
            Assert.Equal(OnScreen(At(1, 1)), tutorials.tutorialSwapHandController.rectTransform.anchoredPosition);

            // For the type value 9, the factory gives a NullTutorial, which allows any swap and
            // any booster choice.
            var none = Scene<TutorialFactory>().Create(new TutorialModel((TutorialType) 9));
            Assert.IsType<NullTutorial>(none);
            Assert.True(none.IsSwapActionAllowed(At(0, 0), At(3, 1)) && none.IsBoosterSelectionAllowed());
            run.NoErrors();
        }

        [Fact]
        public void GoalsShowTheirIconsAndATapOnTheBoardBackgroundDropsTheHammer()
        {
            var run = Open();
            var data = Rows("1234");
            data.targets.Add(new TargetData(TargetType.Box, 1));
            data.targets.Add(new TargetData(TargetType.Color3, 5));
            data.targets.Add(new TargetData(TargetType.BlackBox, 1));
            Load(data);
            // The icons follow the target order: first the gnome goal that Rows adds, then the
            // three added here.
            Assert.Equal(new[] { "gnome", "box", "color3", "blackBox" }, Object.FindObjectsOfType<TargetItemViewUI>().Select(i => i.dropSpriteRenderer.sprite.name));

            var hammer = BoosterManager.Instance.hammerUIitem;
            Select(hammer, BoosterType.Hammer);
            Assert.True(BoosterManager.Instance.IsHammerSelected() && hammer.IsSelected());
            // The tap is at world origin, and after one frame the hammer is no longer selected.
            Engine.Tap(Vector3.zero);
            run.Frames(1);
            Assert.False(BoosterManager.Instance.IsHammerSelected() || hammer.IsSelected());
            run.NoErrors();
        }

        [Fact]
        public void APowerUpMadeByAMatchEarnsOrangesWhileTheOrangeEventRuns()
        {
            var run = Open();
            var info = Project<WeeklyEventManager>().GetEventInfo(WeeklyEventType.OrangeEvent);
            // The event runs every week, all week, for every level.
            info.everyXWeek = 1;
            info.startDay = info.endDay = System.DayOfWeek.Sunday;
            info.minLevel = 0;
            var data = Rows("3313", "1121");
            // This replaces the gnome goal, so clearing four 1s wins the level.
            data.targets[0] = new TargetData(TargetType.Color1, 4);
            Load(data);
            // Swapping (2,0) up turns the bottom row 1121 into 1111. Four in a row leave a
            // FireworkVertical at (2,0) and earn one orange.
            PlayerControlManager.Instance.OnSwap(At(2, 0), SquarePosition.Up);
            Assert.Equal(DropType.FireworkVertical, Drop(2, 0));
            Assert.Equal(1, Project<OrangeEventHelper>().GetEarnedAmount());

            // The win pays its orange; a win with the oranges at gold, or once delivery's gold ended that event, pays no more.
            var inventory = Project<InventoryManager>();
            System.Func<ScoreType, int> badges = type => inventory.GetValue(ExchangeType.Inventory, (int) type);
            System.Action won = () => run.Until(() => StateManager.Instance.state == BoardState.Complete);
            System.Action again = () => { Load(data); PlayerControlManager.Instance.OnSwap(At(2, 0), SquarePosition.Up); won(); };
            won();
            Assert.Equal(1, badges(ScoreType.OrangeEventBadge));
            // After the first win there is 1 badge, so adding goldRewardAt − 1 puts it exactly at
            // goldRewardAt; the next win leaves it there.
            inventory.Process(new ExchangeData(ExchangeType.Inventory, (int) ScoreType.OrangeEventBadge, info.goldRewardAt - 1), 0);
            again();
            Assert.Equal(info.goldRewardAt, badges(ScoreType.OrangeEventBadge));
            var delivery = Project<WeeklyEventManager>().GetEventInfo(WeeklyEventType.DeliveryEvent);
            delivery.everyXWeek = 1;
            delivery.startDay = delivery.endDay = System.DayOfWeek.Sunday;
            delivery.minLevel = 0;
            // Delivery starts at 0 badges and is set to goldRewardAt − 1. Of the two wins that
            // follow, the first brings it to gold; after both wins, the asserts find it at gold
            // and the orange badges unchanged.
            inventory.Process(new ExchangeData(ExchangeType.Inventory, (int) ScoreType.DeliveryEventBadge, delivery.goldRewardAt - 1), 0);
            again();
            again();
            Assert.Equal(delivery.goldRewardAt, badges(ScoreType.DeliveryEventBadge));
            Assert.Equal(info.goldRewardAt, badges(ScoreType.OrangeEventBadge));
            run.NoErrors();
        }
    }
}
