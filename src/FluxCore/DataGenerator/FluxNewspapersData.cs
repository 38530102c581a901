using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "Newspapers" section: the newspapers in the player's mailbox.</summary>
    public class FluxNewspapersData : SerializableData
    {
        public List<FluxNewspaperData> Newspapers = new List<FluxNewspaperData>();
    }
}
