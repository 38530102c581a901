using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Refills the board after drops are collected: drops fall straight down into empty squares
    /// below them (holes are skipped, obstacles stop the fall), slide in diagonally under
    /// obstacles, and spawn squares take new drops. Gravity only runs while a level is set up.
    /// </summary>
    public class GravityManager : MonoBehaviour
    {
        public static GravityManager Instance;

        private bool active;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            active = true;
        }

        /// <summary>
        /// Drops fall and spawn until nothing more can move; when nothing falls straight down, a drop
        /// beside and above an open square slides into it, so squares below obstacles fill too.
        /// </summary>
        public void Fill()
        {
            bool moved = active;
            while (moved)
            {
                moved = FallStraight() || SlideDiagonally();
            }
        }

        public void Clear()
        {
            active = false;
        }

        private static bool FallStraight()
        {
            bool moved = false;
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (!IsOpen(square))
                {
                    continue;
                }

                SquareModel above = FindFallingDrop(square.pos);
                if (above != null)
                {
                    DropManager.Instance.MoveDrop(above.pos, square.pos);
                    moved = true;
                }
                else if (square.isSpawnPoint)
                {
                    DropManager.Instance.SpawnDrop(square, SpawnManager.Instance.GetNextDropType(square));
                    moved = true;
                }
            }
            return moved;
        }

        /// <summary>
        /// Moves one free drop from the upper left or upper right into an open square.
        /// </summary>
        private static bool SlideDiagonally()
        {
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (!IsOpen(square))
                {
                    continue;
                }

                foreach (SquarePosition side in new[] {SquarePosition.TopLeft, SquarePosition.TopRight})
                {
                    SquarePosition from = square.pos + side;
                    if (BoardManager.Instance.ValidatePosition(from) && from.squareModel.HasDrop() &&
                        !from.squareModel.HasObstacle() && !BoardManager.Instance.IsLocked(from))
                    {
                        DropManager.Instance.MoveDrop(from, square.pos);
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool IsOpen(SquareModel square)
        {
            return square.type != SquareType.None && !square.HasDrop() && !square.HasObstacle() &&
                   !BoardManager.Instance.IsLocked(square.pos);
        }

        /// <summary>
        /// The nearest drop above the square that is free to fall into it, or null.
        /// </summary>
        private static SquareModel FindFallingDrop(SquarePosition position)
        {
            for (SquarePosition above = position + SquarePosition.Up; above.squareModel != null; above = above + SquarePosition.Up)
            {
                SquareModel square = above.squareModel;
                if (square.type == SquareType.None)
                {
                    continue;
                }
                if (!BoardManager.Instance.ValidatePosition(above) || square.HasObstacle() || BoardManager.Instance.IsLocked(above))
                {
                    return null;
                }
                if (square.HasDrop())
                {
                    return square;
                }
            }

            return null;
        }
    }
}
