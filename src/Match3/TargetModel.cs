namespace Match3
{
    /// <summary>
    /// Progress of one level goal: current of goal collected.
    /// </summary>
    public class TargetModel
    {
        public TargetType targetType;
        public int goal;
        public int current;

        public TargetModel(TargetType targetType, int goal)
        {
            this.targetType = targetType;
            this.goal = goal;
        }
    }
}
