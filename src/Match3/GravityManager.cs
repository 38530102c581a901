using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Refills the board after drops are collected, along the paths GravityPathSearcher finds:
    /// free drops fall straight down as far as they can (or one step aside under an obstacle),
    /// then each empty square takes the piece or spawn that reaches it, through portals too.
    /// Walls stop a fall. Gravity only runs while a level is set up and it is not held off.
    /// </summary>
    public class GravityManager : MonoBehaviour
    {
        public static GravityManager Instance;

        private readonly GravityPathSearcher searcher = new GravityPathSearcher();
        private bool active;
        private bool enabledGravity = true;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            active = true;
            enabledGravity = true;
        }

        /// <summary>
        /// Drops fall and spawn until nothing more can move; each line the fall leaves is collected
        /// (counting toward the goals) and the board fills again.
        /// </summary>
        public void Fill()
        {
            bool moved = active && enabledGravity;
            while (moved)
            {
                moved = FallMovables() || FillEmpty() || CollectLine();
            }
        }

        public void CheckSquareGravity(SquarePosition position)
        {
            Fill();
        }

        public void CheckSquareGravities(List<SquarePosition> positions)
        {
            Fill();
        }

        public void DisableGravity()
        {
            enabledGravity = false;
        }

        public void EnableGravity()
        {
            enabledGravity = true;
            Fill();
        }

        public void Clear()
        {
            active = false;
        }

        private bool FallMovables()
        {
            bool moved = false;
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (square.CanMove() && !BoardManager.Instance.IsLocked(square.pos))
                {
                    GravityPath path = searcher.FindPathForMovable(square.pos);
                    if (path != null)
                    {
                        DropManager.Instance.MoveDrop(path.from, path.to);
                        moved = true;
                    }
                }
            }
            return moved;
        }

        private static bool CollectLine()
        {
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (PlayerControlManager.CollectMatch(square.pos))
                {
                    TargetManager.Instance.PushAllCommits();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the lowest empty square that a piece or a spawn square reaches; an empty spawn
        /// square takes a new drop itself, unless a portal feeds it.
        /// </summary>
        private bool FillEmpty()
        {
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (square.type == SquareType.None || !square.IsEmpty() || BoardManager.Instance.IsLocked(square.pos))
                {
                    continue;
                }

                SquarePosition source = square.isSpawnPoint && !SpawnManager.Instance.IsPortalOutPoint(square.pos) ? square.pos : searcher.FindPathForEmpty(square.pos);
                if (source == null || BoardManager.Instance.IsLocked(source))
                {
                    continue;
                }
                if (!source.squareModel.IsEmpty())
                {
                    DropManager.Instance.MoveDrop(source, square.pos);
                    return true;
                }
                if (SpawnManager.Instance.IsSpawnEnabled())
                {
                    DropManager.Instance.SpawnDrop(square, SpawnManager.Instance.GetNextDropType(source.squareModel));
                    ObstacleManager.Instance.CreateObstacleModel(square, SpawnManager.Instance.GetNextObstacleType());
                    ObstacleManager.Instance.CreateObstacleObjectsFromModel(square.pos);
                    return true;
                }
            }
            return false;
        }
    }
}
