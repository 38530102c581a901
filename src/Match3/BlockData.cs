using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// Serialized block anchored at (x, y), holding itemAmount items of the listed drop types.
    /// </summary>
    [System.Serializable]
    public class BlockData
    {
        public int x;
        public int y;
        public BlockType blockType;
        public int itemAmount;
        public List<DropType> dropTypes = new List<DropType>();
    }
}
