namespace FluxCore.DataGenerator
{
    /// <summary>One level result as saved in FluxMatch3ResultsData.</summary>
    public class FluxMatch3Result
    {
        public int resultType;
        public int remainingMove;
        public int totalMove;
        public int levelNo;
        public int sessionIndex;
        public string sessionGuid;
    }
}
