/*
 * Keeps the walls that sit between two squares. wallModels indexes each wall under both of its
 * squares, and wallControllers maps each model to its spawned view. Blocking queries go through
 * wallBlockChecker, which stays a NullWallBlockChecker until InjectWallChecker runs. It goes back
 * to a NullWallBlockChecker when the last wall view is removed or Clear runs. DecreaseWallBetween
 * removes a wall from both index entries at once, animates it away and then despawns it. The
 * Trigger methods call DecreaseWallBetween for fixed sets of square pairs around a position, from
 * adjacent squares out to a third ring.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Plain holder that pairs a TargetType with an amount.
    /// </summary>
    public class TargetCommitTuple
    {
        public TargetType type;
        public int amount;

        public TargetCommitTuple(TargetType type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }
    }

    public class WallManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the last WallManager to wake is the one all callers reach.
        /// </summary>
        public static WallManager Instance;

        public Transform wallTransformRoot;
        public GameObject wallPrefab;
        public WallConnectorsController wallConnectorsController;
        /// <summary>
        /// A wall between A and B is stored twice, as wallModels[A][B] and wallModels[B][A], both
        /// pointing to the same model.
        /// </summary>
        Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>> wallModels = new Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>>();
        Dictionary<WallModel, WallController> wallControllers = new Dictionary<WallModel, WallController>();
        /// <summary>
        /// Replaced by InjectWallChecker and reset whenever no walls remain. While it is a
        /// NullWallBlockChecker, the ring triggers return immediately.
        /// </summary>
        IWallBlockChecker wallBlockChecker = new NullWallBlockChecker();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Spawns a view for every wall listed in the level model.
        /// </summary>
        public void InitLevel(LevelModel levelModel)
        {
            foreach (WallModel wallModel in levelModel.walls)
            {
                CreateWallObjectFromModel(wallModel);
            }
        }

        public void InjectWallChecker()
        {
            wallBlockChecker = new WallBlockChecker(wallModels);
        }

        /// <summary>
        /// Builds and indexes the model, then spawns its view; a duplicate wall gets neither.
        /// </summary>
        public void CreateWall(SquarePosition position, ObstacleType wallType)
        {
            WallModel wallModel = CreateWallModel(position, wallType);

            if (wallModel != null)
            {
                CreateWallObjectFromModel(wallModel);
            }
        }

        /// <summary>
        /// Returns null when a wall already joins the two squares in either direction. For example,
        /// adding (2,3)-(2,4) after (2,4)-(2,3) is rejected.
        /// </summary>
        public WallModel CreateWallModel(SquarePosition position, ObstacleType wallType)
        {
            WallModel wallModel = WallModelFactory.Create(wallType, position);

            if (!wallModels.ContainsKey(wallModel.primaryPosition))
            {
                wallModels.Add(wallModel.primaryPosition, new Dictionary<SquarePosition, WallModel>());
            }
            if (!wallModels.ContainsKey(wallModel.secondaryPosition))
            {
                wallModels.Add(wallModel.secondaryPosition, new Dictionary<SquarePosition, WallModel>());
            }

            // Both directions are checked, so swapping primary and secondary still counts as a
            // duplicate.
            if (wallModels[wallModel.primaryPosition].ContainsKey(wallModel.secondaryPosition)
                || wallModels[wallModel.secondaryPosition].ContainsKey(wallModel.primaryPosition))
            {
                return null;
            }

            // Both entries are added together, which keeps the two directions in step.
            wallModels[wallModel.primaryPosition].Add(wallModel.secondaryPosition, wallModel);
            wallModels[wallModel.secondaryPosition].Add(wallModel.primaryPosition, wallModel);

            return wallModel;
        }

        public void CreateWallObjectFromModel(WallModel wallModel)
        {
            Vector2 primaryPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(wallModel.primaryPosition);
            Vector2 secondaryPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(wallModel.secondaryPosition);
            // The wall sits at the midpoint of the two squares' positions: squares at (0,0) and
            // (1,0) place it at (0.5,0).
            Vector2 position = (primaryPosition + secondaryPosition) / 2.0f;

            GameObject wallObject = TrashMan.spawn(wallPrefab, position, Quaternion.identity);
            wallObject.transform.SetParent(wallTransformRoot);

            WallController wallController = wallObject.GetComponent<WallController>();
            wallController.SetModel(wallModel);

            // Dictionary.Add throws if this model already has a view, so a model can be spawned
            // only once.
            wallControllers.Add(wallModel, wallController);

            // Connectors at both ends are refreshed after the wall is registered, so they take the
            // new wall into account.
            wallConnectorsController.UpdateConnectorsAt(wallModel.primaryPosition);
            wallConnectorsController.UpdateConnectorsAt(wallModel.secondaryPosition);
        }

        public bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            return wallBlockChecker.IsWallBlockingBetween(primaryPosition, secondaryPosition);
        }

        /// <summary>
        /// Acts only when the checker reports a wall between the two squares; otherwise nothing
        /// changes.
        /// </summary>
        public void DecreaseWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            if (IsWallBlockingBetween(primaryPosition, secondaryPosition))
            {
                // The wall is looked up through the checker before its index entries are removed.
                WallModel wallModel = GetWallBetween(primaryPosition, secondaryPosition);
                wallModels[primaryPosition].Remove(secondaryPosition);
                wallModels[secondaryPosition].Remove(primaryPosition);

                // The view is taken out of wallControllers now, while it is still animating, so
                // later calls no longer see this wall.
                WallController wallController = wallControllers[wallModel];
                wallControllers.Remove(wallModel);

                // The first callback refreshes connectors at both ends once the wall is gone from
                // the indexes; the second returns the view to the pool.
                wallController.AnimateDestroy(
                    () =>
                    {
                        wallConnectorsController.UpdateConnectorsAt(primaryPosition);
                        wallConnectorsController.UpdateConnectorsAt(secondaryPosition);
                    },
                    () =>
                    {
                        TrashMan.despawn(wallController.gameObject);
                    });

                // With no walls left, the checker goes back to the null form and the ring triggers
                // become no-ops until InjectWallChecker runs again.
                if (wallControllers.Count == 0)
                {
                    wallBlockChecker = new NullWallBlockChecker();
                }
            }
        }

        WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            return wallBlockChecker.GetWallBetween(primaryPosition, secondaryPosition);
        }

        public void TriggerAllWalls()
        {
            // Walls are collected first because DecreaseWallBetween removes entries from
            // wallControllers, and changing a Dictionary while enumerating it throws.
            List<WallModel> wallModelsToTrigger = new List<WallModel>();
            foreach (WallModel wallModel in wallControllers.Keys)
            {
                // Only walls whose two squares both pass ValidatePosition are triggered.
                if (BoardManager.Instance.ValidatePosition(wallModel.primaryPosition) && BoardManager.Instance.ValidatePosition(wallModel.secondaryPosition))
                {
                    wallModelsToTrigger.Add(wallModel);
                }
            }

            foreach (WallModel wallModel in wallModelsToTrigger)
            {
                DecreaseWallBetween(wallModel.primaryPosition, wallModel.secondaryPosition);
            }
        }

        /// <summary>
        /// Hits the four walls touching the square itself, one on each side.
        /// </summary>
        public void TriggerBaseWallPositions(SquarePosition self)
        {
            if (wallBlockChecker is NullWallBlockChecker)
            {
                return;
            }

            DecreaseWallBetween(self, self + SquarePosition.Up);
            DecreaseWallBetween(self, self + SquarePosition.Down);
            DecreaseWallBetween(self, self + SquarePosition.Left);
            DecreaseWallBetween(self, self + SquarePosition.Right);
        }

        /// <summary>
        /// Hits the 8 walls between each diagonal neighbour and the two orthogonal neighbours it
        /// touches: for example, TopLeft against Up and TopLeft against Left.
        /// </summary>
        public void TriggerFirstRingWallPositions(SquarePosition self)
        {
            if (wallBlockChecker is NullWallBlockChecker)
            {
                return;
            }

            DecreaseWallBetween(self + SquarePosition.TopLeft, self + SquarePosition.Up);
            DecreaseWallBetween(self + SquarePosition.TopRight, self + SquarePosition.Up);

            DecreaseWallBetween(self + SquarePosition.BottomLeft, self + SquarePosition.Down);
            DecreaseWallBetween(self + SquarePosition.BottomRight, self + SquarePosition.Down);

            DecreaseWallBetween(self + SquarePosition.TopLeft, self + SquarePosition.Left);
            DecreaseWallBetween(self + SquarePosition.BottomLeft, self + SquarePosition.Left);

            DecreaseWallBetween(self + SquarePosition.TopRight, self + SquarePosition.Right);
            DecreaseWallBetween(self + SquarePosition.BottomRight, self + SquarePosition.Right);
        }

        /// <summary>
        /// Hits 20 walls one step further out. There are 4 between each orthogonal neighbour and
        /// the square beyond it, and 8 next to those distance-2 squares. The other 8 run outward
        /// from each diagonal neighbour along its column and its row.
        /// </summary>
        public void TriggerSecondRingWallPositions(SquarePosition self)
        {
            if (wallBlockChecker is NullWallBlockChecker)
            {
                return;
            }

            DecreaseWallBetween(self + SquarePosition.Up, self + SquarePosition.Up * 2);
            DecreaseWallBetween(self + SquarePosition.Down, self + SquarePosition.Down * 2);
            DecreaseWallBetween(self + SquarePosition.Left, self + SquarePosition.Left * 2);
            DecreaseWallBetween(self + SquarePosition.Right, self + SquarePosition.Right * 2);

            DecreaseWallBetween(self + SquarePosition.TopLeft + SquarePosition.Up, self + SquarePosition.Up * 2);
            DecreaseWallBetween(self + SquarePosition.TopRight + SquarePosition.Up, self + SquarePosition.Up * 2);

            DecreaseWallBetween(self + SquarePosition.BottomLeft + SquarePosition.Down, self + SquarePosition.Down * 2);
            DecreaseWallBetween(self + SquarePosition.BottomRight + SquarePosition.Down, self + SquarePosition.Down * 2);

            DecreaseWallBetween(self + SquarePosition.TopLeft + SquarePosition.Left, self + SquarePosition.Left * 2);
            DecreaseWallBetween(self + SquarePosition.BottomLeft + SquarePosition.Left, self + SquarePosition.Left * 2);

            DecreaseWallBetween(self + SquarePosition.TopRight + SquarePosition.Right, self + SquarePosition.Right * 2);
            DecreaseWallBetween(self + SquarePosition.BottomRight + SquarePosition.Right, self + SquarePosition.Right * 2);

            DecreaseWallBetween(self + SquarePosition.TopLeft, self + SquarePosition.TopLeft + SquarePosition.Up);
            DecreaseWallBetween(self + SquarePosition.TopRight, self + SquarePosition.TopRight + SquarePosition.Up);

            DecreaseWallBetween(self + SquarePosition.BottomLeft, self + SquarePosition.BottomLeft + SquarePosition.Down);
            DecreaseWallBetween(self + SquarePosition.BottomRight, self + SquarePosition.BottomRight + SquarePosition.Down);

            DecreaseWallBetween(self + SquarePosition.TopLeft, self + SquarePosition.TopLeft + SquarePosition.Left);
            DecreaseWallBetween(self + SquarePosition.BottomLeft, self + SquarePosition.BottomLeft + SquarePosition.Left);

            DecreaseWallBetween(self + SquarePosition.TopRight, self + SquarePosition.TopRight + SquarePosition.Right);
            DecreaseWallBetween(self + SquarePosition.BottomRight, self + SquarePosition.BottomRight + SquarePosition.Right);
        }

        /// <summary>
        /// Hits 28 walls at the next distance out. There are 4 straight outward from distance 2 to
        /// 3, and 8 outward from the squares beside them. Another 8 lie around the distance-2
        /// diagonals, and the last 8 sit sideways at each distance-3 orthogonal square.
        /// </summary>
        public void TriggerThirdRingWallPositions(SquarePosition self)
        {
            if (wallBlockChecker is NullWallBlockChecker)
            {
                return;
            }

            DecreaseWallBetween(self + SquarePosition.Up * 2, self + SquarePosition.Up * 3);
            DecreaseWallBetween(self + SquarePosition.Down * 2, self + SquarePosition.Down * 3);
            DecreaseWallBetween(self + SquarePosition.Left * 2, self + SquarePosition.Left * 3);
            DecreaseWallBetween(self + SquarePosition.Right * 2, self + SquarePosition.Right * 3);

            DecreaseWallBetween(self + SquarePosition.TopLeft + SquarePosition.Up, self + SquarePosition.TopLeft + SquarePosition.Up * 2);
            DecreaseWallBetween(self + SquarePosition.TopRight + SquarePosition.Up, self + SquarePosition.TopRight + SquarePosition.Up * 2);

            DecreaseWallBetween(self + SquarePosition.BottomLeft + SquarePosition.Down, self + SquarePosition.BottomLeft + SquarePosition.Down * 2);
            DecreaseWallBetween(self + SquarePosition.BottomRight + SquarePosition.Down, self + SquarePosition.BottomRight + SquarePosition.Down * 2);

            DecreaseWallBetween(self + SquarePosition.TopLeft + SquarePosition.Left, self + SquarePosition.TopLeft + SquarePosition.Left * 2);
            DecreaseWallBetween(self + SquarePosition.TopRight + SquarePosition.Right, self + SquarePosition.TopRight + SquarePosition.Right * 2);

            DecreaseWallBetween(self + SquarePosition.BottomLeft + SquarePosition.Left, self + SquarePosition.BottomLeft + SquarePosition.Left * 2);
            DecreaseWallBetween(self + SquarePosition.BottomRight + SquarePosition.Right, self + SquarePosition.BottomRight + SquarePosition.Right * 2);

            DecreaseWallBetween(self + SquarePosition.TopLeft * 2, self + SquarePosition.TopLeft + SquarePosition.Up);
            DecreaseWallBetween(self + SquarePosition.TopLeft * 2, self + SquarePosition.TopLeft + SquarePosition.Left);

            DecreaseWallBetween(self + SquarePosition.TopRight * 2, self + SquarePosition.TopRight + SquarePosition.Up);
            DecreaseWallBetween(self + SquarePosition.TopRight * 2, self + SquarePosition.TopRight + SquarePosition.Right);

            DecreaseWallBetween(self + SquarePosition.BottomLeft * 2, self + SquarePosition.BottomLeft + SquarePosition.Down);
            DecreaseWallBetween(self + SquarePosition.BottomLeft * 2, self + SquarePosition.BottomLeft + SquarePosition.Left);

            DecreaseWallBetween(self + SquarePosition.BottomRight * 2, self + SquarePosition.BottomRight + SquarePosition.Down);
            DecreaseWallBetween(self + SquarePosition.BottomRight * 2, self + SquarePosition.BottomRight + SquarePosition.Right);

            DecreaseWallBetween(self + SquarePosition.Up * 3, self + SquarePosition.Up * 3 + SquarePosition.Left);
            DecreaseWallBetween(self + SquarePosition.Up * 3, self + SquarePosition.Up * 3 + SquarePosition.Right);

            DecreaseWallBetween(self + SquarePosition.Down * 3, self + SquarePosition.Down * 3 + SquarePosition.Left);
            DecreaseWallBetween(self + SquarePosition.Down * 3, self + SquarePosition.Down * 3 + SquarePosition.Right);

            DecreaseWallBetween(self + SquarePosition.Left * 3, self + SquarePosition.Left * 3 + SquarePosition.Up);
            DecreaseWallBetween(self + SquarePosition.Left * 3, self + SquarePosition.Left * 3 + SquarePosition.Down);

            DecreaseWallBetween(self + SquarePosition.Right * 3, self + SquarePosition.Right * 3 + SquarePosition.Up);
            DecreaseWallBetween(self + SquarePosition.Right * 3, self + SquarePosition.Right * 3 + SquarePosition.Down);
        }

        /// <summary>
        /// Despawns every view at once with no destroy animation, empties both indexes, resets the
        /// checker and clears all connectors.
        /// </summary>
        public void Clear()
        {
            foreach (WallController wallController in wallControllers.Values)
            {
                TrashMan.despawn(wallController.gameObject);
            }

            wallModels.Clear();
            wallControllers.Clear();
            wallBlockChecker = new NullWallBlockChecker();

            wallConnectorsController.Clear();
        }
    }

}
