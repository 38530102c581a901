using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "Skins" section: the skins of the map items the player has unlocked and chosen.</summary>
    public class FluxSkinsData : SerializableData
    {
        public List<FluxItemSkinData> Items = new List<FluxItemSkinData>();
    }
}
