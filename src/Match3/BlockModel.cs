using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// A block anchored at mainPosition and covering positions. durability is the items still to
    /// collect from it; dropTypes are the drops that fill it.
    /// </summary>
    public class BlockModel
    {
        public BlockType type;
        public SquarePosition mainPosition;
        public List<SquarePosition> positions = new List<SquarePosition>();
        public int durability;
        public List<DropType> dropTypes;

        /// <summary>
        /// Hits the block can still take; each hit is committed to its goal as it lands.
        /// </summary>
        public int GetCommitedDurability()
        {
            return durability;
        }
    }
}
