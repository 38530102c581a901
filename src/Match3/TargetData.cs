namespace Match3
{
    /// <summary>
    /// Serialized level goal: what to collect and how many.
    /// </summary>
    [System.Serializable]
    public class TargetData
    {
        public TargetType type;
        public int goal;

        public TargetData(TargetType type, int goal)
        {
            this.type = type;
            this.goal = goal;
        }
    }
}
