namespace Match3
{
    /// <summary>
    /// Runtime board area: the rectangle from startPosition to endPosition.
    /// </summary>
    public class BoardAreaModel
    {
        public int index;
        public SquarePosition startPosition;
        public SquarePosition endPosition;
        public bool isSeparated;

        /// <summary>
        /// True when the position lies inside the area's rectangle.
        /// </summary>
        public bool Contains(SquarePosition position)
        {
            return position.col >= startPosition.col && position.col <= endPosition.col &&
                   position.row >= startPosition.row && position.row <= endPosition.row;
        }
    }
}
