/*
 * Answers whether a wall lies between two cells with a two-level lookup in the shared table: first
 * cell, then the neighbouring cell. It keeps the reference it is given rather than a copy, so
 * walls added to or removed from that table are seen at once.
 */
using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// Looks walls up in WallManager's live table, where each wall is stored under both of its
    /// cells.
    /// </summary>
    public class WallBlockChecker : IWallBlockChecker
    {
        private readonly Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>> wallModels;

        public WallBlockChecker(Dictionary<SquarePosition, Dictionary<SquarePosition, WallModel>> wallModels)
        {
            this.wallModels = wallModels;
        }

        public bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            return GetWallBetween(primaryPosition, secondaryPosition) != null;
        }

        public WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            Dictionary<SquarePosition, WallModel> walls;
            WallModel wallModel;
            // A missing first cell and a missing neighbour entry both give null, so cells without
            // walls need no entry at all.
            if (wallModels.TryGetValue(primaryPosition, out walls) && walls.TryGetValue(secondaryPosition, out wallModel))
            {
                return wallModel;
            }

            return null;
        }
    }
}
