using System.Collections.Generic;

namespace com.calnero.RateApp
{
    /// <summary>
    /// When to ask for a rating: the counted actions and the points they must reach.
    /// </summary>
    public class RateAppTriggerData
    {
        public List<RateTriggerAction> Actions;
        public int AskPoint;

        public RateAppTriggerData(List<RateTriggerAction> actions, int askPoint)
        {
            Actions = actions;
            AskPoint = askPoint;
        }
    }
}
