using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// Per-drop and per-obstacle spawn limits for a level.
    /// </summary>
    [System.Serializable]
    public class LimitData
    {
        public List<DropLimitItemData> dropLimits = new List<DropLimitItemData>();
        public List<ObstacleLimitItemData> obstacleLimits = new List<ObstacleLimitItemData>();
    
        
    }
}
