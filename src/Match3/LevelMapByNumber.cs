/*
 * Groups level variants by level number, one variant list per number.
 */
using System.Collections.Generic;

namespace Match3
{
    public class LevelMapByNumber
    {
        public Dictionary<int, LevelListByTestGroup> map = new Dictionary<int, LevelListByTestGroup>();
        /// <summary>
        /// Adds an empty list only if none exists, so a second call keeps earlier entries.
        /// </summary>
        public void Prepare(int levelNumber)
        {
            if (!map.ContainsKey(levelNumber))
            {
                map.Add(levelNumber, new LevelListByTestGroup());
            }
        }
        /// <summary>
        /// Returns null rather than throwing for an unknown number.
        /// </summary>
        public LevelListByTestGroup Get(int levelNumber)
        {
            if (map.ContainsKey(levelNumber))
            {
                return map[levelNumber];
            }

            return null;
        }

    }
}
