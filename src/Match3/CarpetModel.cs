namespace Match3
{
    /// <summary>
    /// Carpet laid on one square.
    /// </summary>
    public class CarpetModel
    {
        public SquarePosition position;

        public CarpetModel(SquarePosition position)
        {
            this.position = position;
        }
    }
}
