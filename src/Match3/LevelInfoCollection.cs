/*
 * Serializable list of level metadata with an update time and version code.
 */
using System.Collections.Generic;

namespace Match3
{
    [System.Serializable]
    public class LevelInfoCollection
    {
        public List<LevelInfo> levelInfos = new List<LevelInfo>();
        public long updateTime;
        public int versionCode;
    }
}
