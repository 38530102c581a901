namespace Match3
{
    /// <summary>
    /// Spawn limits of one drop or obstacle type during a level.
    /// </summary>
    public class LimitItem
    {
        public int boardLimit;
        public int levelLimit;
        public int immediateProbability;
    }
}
