namespace Match3
{
    /// <summary>
    /// Serialized starting drop of a square.
    /// </summary>
    [System.Serializable]
    public class DropData
    {
        public DropType dropType;

        public DropData(DropType dropType)
        {
            this.dropType = dropType;
        }
    }
}
