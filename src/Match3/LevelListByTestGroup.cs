/*
 * Holds the variants of one level and picks the one for the active test group.
 */
using System.Collections.Generic;

namespace Match3
{
    public class LevelListByTestGroup
    {
        public List<LevelInfo> list = new List<LevelInfo>();

        public void Add(LevelInfo levelInfo)
        {
            list.Add(levelInfo);
        }

        /// <summary>
        /// Returns the first entry in insertion order whose testGroup has every flag of
        /// activeTestGroup, or null. HasFlag with a zero value is always true, so then the first
        /// entry wins.
        /// </summary>
        public LevelInfo GetActiveLevelInfo(TestGroup activeTestGroup)
        {
            foreach (LevelInfo levelInfo in list)
            {
                if (levelInfo.testGroup.HasFlag(activeTestGroup))
                {
                    return levelInfo;
                }
            }

            return null;
        }
    }
}
