/*
 * Serializable metadata for one stored level variant.
 */
using System;

namespace Match3
{
    [Serializable]
    public class LevelInfo
    {
        public int id;
        public int levelNo;
        public LevelType type;
        public string owner;
        public string name;
        public string group;
        public int loadingHintId;
        public int status;
        public long updatedAt;
        public LevelDifficultyType difficultyType;
        
        /// <summary>
        /// Left out of serialization; LevelListByTestGroup matches it against the active test
        /// group.
        /// </summary>
        [NonSerialized]
        public TestGroup testGroup;
    }
}
