using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "RandomLevels" section: the level numbers picked for play after the last level.</summary>
    public class FluxRandomLevelsData : SerializableData
    {
        public List<int> RandomLevelNumbers = new List<int>();
    }
}
