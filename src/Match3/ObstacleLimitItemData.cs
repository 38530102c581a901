/*
 * Serializable limits for one obstacle type, with the same fields as the drop limit record.
 */
namespace Match3
{
    [System.Serializable]
    public class ObstacleLimitItemData
    {
        public ObstacleType obstacleType;
        
        public int boardLimit;
        public int levelLimit;
        public int immediateProbability;

        /// <summary>
        /// True only when board limit, level limit and immediate probability are all zero; Clear
        /// resets to that state.
        /// </summary>
        public bool IsDefault()
        {
            return boardLimit == 0 &&
                   levelLimit == 0 &&
                   immediateProbability == 0;
        }
        public void Clear()
        {
            boardLimit = 0;
            levelLimit = 0;
            immediateProbability = 0;
        }

    }
}
