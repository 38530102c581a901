using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "Match3Results" section: recent level results, tries, last win time and random mode (0 or 1).</summary>
    public class FluxMatch3ResultsData : SerializableData
    {
        public List<FluxMatch3Result> results = new List<FluxMatch3Result>();
        public int tryCount;
        public int lastWinTime;
        public int isRandomMode;
    }
}
