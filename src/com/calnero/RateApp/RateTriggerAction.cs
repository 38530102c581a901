namespace com.calnero.RateApp
{
    /// <summary>
    /// A player action that counts toward asking for a rating: its name, the points it adds each
    /// time and how many times it must happen before it counts at all.
    /// </summary>
    public class RateTriggerAction
    {
        public string Name;
        public int Point;
        public int MinimumCount;

        public RateTriggerAction(string name, int point, int minimumCount)
        {
            Name = name;
            Point = point;
            MinimumCount = minimumCount;
        }
    }
}
