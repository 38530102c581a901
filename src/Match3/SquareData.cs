using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// Serialized square of a level: its kind, starting drop, obstacles and spawn settings.
    /// </summary>
    [System.Serializable]
    public class SquareData
    {
        public int x;
        public int y;
        public SquareType squareType;
        public DropData drop;
        public List<ObstacleData> obstacles = new List<ObstacleData>();
        public bool spawn;
        /// <summary>
        /// Drop types a spawn square hands out in turn; null or empty spawns from the drop set.
        /// </summary>
        public List<DropType> spawnPattern;
        public bool exitPoint;
        public bool disableShuffle;
        public bool disableJamSpread;

        public SquareData(int x, int y, SquareType squareType)
        {
            this.x = x;
            this.y = y;
            this.squareType = squareType;
        }
    }
}
