namespace Match3
{
    /// <summary>
    /// A portal: drops leaving inPosition downward enter the board again at outPosition.
    /// </summary>
    public class PortalModel
    {
        public SquarePosition inPosition;
        public SquarePosition outPosition;

        public PortalModel(SquarePosition inPosition, SquarePosition outPosition)
        {
            this.inPosition = inPosition;
            this.outPosition = outPosition;
        }
    }
}
