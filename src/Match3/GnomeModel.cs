using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// A gnome hidden under biscuit tiles. gnomeType is its size: 0 covers one cell, 1 two cells
    /// side by side, 2 two cells stacked, 3 a 2x2 square, always from its anchor cell up and right.
    /// It is found once the biscuit over every covered cell is gone.
    /// </summary>
    public class GnomeModel
    {
        public List<SquarePosition> templatePositions = new List<SquarePosition>();

        public GnomeModel(SquarePosition position, int gnomeType)
        {
            int width = gnomeType == 1 || gnomeType == 3 ? 2 : 1;
            int height = gnomeType == 2 || gnomeType == 3 ? 2 : 1;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    templatePositions.Add(SquarePosition.New(position.col + x, position.row + y));
                }
            }
        }
    }
}
