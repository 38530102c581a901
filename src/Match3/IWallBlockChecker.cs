namespace Match3
{
    /// <summary>
    /// Answers whether a wall stands between two cells.
    /// </summary>
    public interface IWallBlockChecker
    {
        bool IsWallBlockingBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition);

        WallModel GetWallBetween(SquarePosition primaryPosition, SquarePosition secondaryPosition);
    }
}
