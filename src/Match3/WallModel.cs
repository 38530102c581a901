namespace Match3
{
    /// <summary>
    /// A wall on the edge between two neighbouring cells.
    /// </summary>
    public class WallModel
    {
        public SquarePosition primaryPosition;
        public SquarePosition secondaryPosition;

        public WallModel(SquarePosition primaryPosition, SquarePosition secondaryPosition)
        {
            this.primaryPosition = primaryPosition;
            this.secondaryPosition = secondaryPosition;
        }
    }
}
