namespace Match3
{
    /// <summary>
    /// Where a falling piece goes: from its square to the lowest square it reaches, or one step
    /// aside and down when isSide is set.
    /// </summary>
    public class GravityPath
    {
        public SquarePosition from;
        public SquarePosition to;
        public bool isSide;
    }
}
