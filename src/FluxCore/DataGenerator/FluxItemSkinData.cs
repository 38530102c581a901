using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>One map item's skins: those unlocked and the one chosen (-1 for none).</summary>
    public class FluxItemSkinData
    {
        public int ItemId;
        public int Selected = -1;
        public List<int> Unlocked = new List<int>();
    }
}
