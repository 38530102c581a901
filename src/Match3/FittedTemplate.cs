namespace Match3
{
    /// <summary>
    /// A match template placed on the board: offsetPosition is the template cell put on the anchor.
    /// </summary>
    public class FittedTemplate
    {
        public MatchTemplate template;
        public SquarePosition offsetPosition;
    }
}
