/*
 * Index of level variants by type, then by number, then by test group.
 */
using System.Collections.Generic;

namespace Match3
{
    public class LevelMapByType
    {
        public Dictionary<LevelType, LevelMapByNumber> map = new Dictionary<LevelType, LevelMapByNumber>();

        /// <summary>
        /// Replaces the map with empty entries for Master, Test and QA only; it must run before
        /// Get.
        /// </summary>
        public void Init()
        {
            map = new Dictionary<LevelType, LevelMapByNumber>();
            map.Add(LevelType.Master, new LevelMapByNumber());
            map.Add(LevelType.Test, new LevelMapByNumber());
            map.Add(LevelType.QA, new LevelMapByNumber());
        }

        /// <summary>
        /// Uses the indexer, so a type that Init did not add throws KeyNotFoundException.
        /// </summary>
        public LevelMapByNumber Get(LevelType type)
        {
            return map[type];
        }

        /// <summary>
        /// Null when nothing is stored for levelNo, or when no variant matches activeTestGroup.
        /// </summary>
        public LevelInfo Get(LevelType type, int levelNo, TestGroup activeTestGroup)
        {
            if (Get(type).Get(levelNo) != null)
                return Get(type).Get(levelNo).GetActiveLevelInfo(activeTestGroup);
            return null;
        }
    }
}
