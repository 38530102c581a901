using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// A board cell (col = x, row = y, rows growing upward). Init builds one shared instance per
    /// cell of the level plus a margin around it, and New hands those out, so a position carries
    /// its square model. Positions compare by value.
    /// </summary>
    public class SquarePosition
    {
        public static readonly SquarePosition Self = new SquarePosition(0, 0);
        public static readonly SquarePosition Up = new SquarePosition(0, 1);
        public static readonly SquarePosition Down = new SquarePosition(0, -1);
        public static readonly SquarePosition Left = new SquarePosition(-1, 0);
        public static readonly SquarePosition Right = new SquarePosition(1, 0);
        public static readonly SquarePosition TopLeft = new SquarePosition(-1, 1);
        public static readonly SquarePosition TopRight = new SquarePosition(1, 1);
        public static readonly SquarePosition BottomLeft = new SquarePosition(-1, -1);
        public static readonly SquarePosition BottomRight = new SquarePosition(1, -1);
        public static readonly List<SquarePosition> FourNeighbours = new List<SquarePosition> { Up, Down, Left, Right };
        public static readonly List<SquarePosition> EightNeighbours = new List<SquarePosition> { Up, Down, Left, Right, TopLeft, TopRight, BottomLeft, BottomRight };

        private static SquarePosition[,] cache = new SquarePosition[0, 0];
        private static int cacheMargin;

        public readonly int col;
        public readonly int row;
        /// <summary>
        /// Key of the cell in LevelModel.squares; unique for every cell within 500 of the origin.
        /// </summary>
        public readonly int hash;
        public SquareModel squareModel;

        private SquarePosition(int col, int row)
        {
            this.col = col;
            this.row = row;
            hash = col * 1000 + row;
        }

        /// <summary>
        /// Makes fresh positions for the level's cells and margin cells on every side, dropping the
        /// square models of the previous level.
        /// </summary>
        public static void Init(LevelData levelData, int margin)
        {
            cacheMargin = margin;
            cache = new SquarePosition[levelData.width + 2 * margin, levelData.height + 2 * margin];
            for (int x = 0; x < cache.GetLength(0); x++)
            {
                for (int y = 0; y < cache.GetLength(1); y++)
                {
                    cache[x, y] = new SquarePosition(x - margin, y - margin);
                }
            }
        }

        /// <summary>
        /// Returns the shared position of the cell; cells outside the initialised area get a new
        /// position without a square model.
        /// </summary>
        public static SquarePosition New(int col, int row)
        {
            int x = col + cacheMargin;
            int y = row + cacheMargin;
            if (x >= 0 && y >= 0 && x < cache.GetLength(0) && y < cache.GetLength(1))
            {
                return cache[x, y];
            }

            return new SquarePosition(col, row);
        }

        public static SquarePosition operator +(SquarePosition a, SquarePosition b)
        {
            return New(a.col + b.col, a.row + b.row);
        }

        public static SquarePosition operator -(SquarePosition a, SquarePosition b)
        {
            return New(a.col - b.col, a.row - b.row);
        }

        public static SquarePosition operator *(SquarePosition a, int factor)
        {
            return New(a.col * factor, a.row * factor);
        }

        /// <summary>
        /// Steps along the rows and columns: 1 to a side neighbour, 2 to a diagonal one.
        /// </summary>
        public float SingleDistanceTo(SquarePosition other)
        {
            return UnityEngine.Mathf.Abs(col - other.col) + UnityEngine.Mathf.Abs(row - other.row);
        }

        public float EuclideanDistanceTo(SquarePosition other)
        {
            return UnityEngine.Mathf.Sqrt((col - other.col) * (col - other.col) + (row - other.row) * (row - other.row));
        }

        public override bool Equals(object obj)
        {
            SquarePosition other = obj as SquarePosition;
            return other != null && other.col == col && other.row == row;
        }

        public override int GetHashCode()
        {
            return hash;
        }

        public override string ToString()
        {
            return "(" + col + "," + row + ")";
        }
    }
}
