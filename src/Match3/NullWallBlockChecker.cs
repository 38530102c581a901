namespace Match3
{
    /// <summary>
    /// Checker for boards without walls: nothing ever blocks.
    /// </summary>
    public class NullWallBlockChecker : IWallBlockChecker
    {
        public bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            return false;
        }

        public WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            return null;
        }
    }
}
