using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// A level's spawn limits with the counts of each type on the board, in the level so far, and
    /// per board area.
    /// </summary>
    public class LimitModel
    {
        public Dictionary<DropType, LimitItem> dropLimits = new Dictionary<DropType, LimitItem>();
        public Dictionary<ObstacleType, LimitItem> obstacleLimits = new Dictionary<ObstacleType, LimitItem>();
        public Dictionary<DropType, int> dropBoardCounts = new Dictionary<DropType, int>();
        public Dictionary<DropType, int> dropLevelCounts = new Dictionary<DropType, int>();
        public Dictionary<int, Dictionary<DropType, int>> dropBoardAreaCounts = new Dictionary<int, Dictionary<DropType, int>>();
        public Dictionary<ObstacleType, int> obstacleBoardCounts = new Dictionary<ObstacleType, int>();
        public Dictionary<ObstacleType, int> obstacleLevelCounts = new Dictionary<ObstacleType, int>();
        public Dictionary<int, Dictionary<ObstacleType, int>> obstacleBoardAreaCounts = new Dictionary<int, Dictionary<ObstacleType, int>>();
    }
}
