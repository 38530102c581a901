using System.Collections.Generic;

namespace com.calnero.RateApp
{
    /// <summary>
    /// After the player declines: the counted actions, the points they must reach again and the
    /// seconds to wait before asking again.
    /// </summary>
    public class RateAppCooldownData : RateAppTriggerData
    {
        public int CooldownSeconds;

        public RateAppCooldownData(List<RateTriggerAction> actions, int askPoint, int cooldownSeconds) : base(actions, askPoint)
        {
            CooldownSeconds = cooldownSeconds;
        }
    }
}
