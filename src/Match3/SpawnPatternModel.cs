using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// Drop types a spawn square hands out in turn, starting over after the last one.
    /// </summary>
    public class SpawnPatternModel
    {
        private readonly List<DropType> pattern;
        private int next;

        public SpawnPatternModel(List<DropType> pattern)
        {
            this.pattern = pattern;
        }

        /// <summary>
        /// The next type of the pattern; RandomColor when the pattern is empty.
        /// </summary>
        public DropType Next()
        {
            if (pattern.Count == 0)
            {
                return DropType.RandomColor;
            }

            DropType dropType = pattern[next];
            next = (next + 1) % pattern.Count;
            return dropType;
        }
    }
}
