namespace Match3
{
    /// <summary>
    /// One obstacle stage on a square. durability is the hits left; a hit above 1 swaps in the
    /// decreasedType stage. Hits from sources it does not accept, or within triggerDelay seconds
    /// of the last hit, are refused.
    /// </summary>
    public class ObstacleModel
    {
        public ObstacleType type;
        public SquarePosition position;
        public int durability;
        public ObstacleType decreasedType;
        /// <summary>
        /// Whether the drop under the obstacle still takes part in matches.
        /// </summary>
        public bool allowMatch;
        public TriggerSource[] triggerSources;
        public float triggerDelay;
        public float lastHitTime = float.MinValue;

        public bool CheckTriggerSource(TriggerSource source)
        {
            return System.Array.IndexOf(triggerSources, source) >= 0;
        }
    }
}
