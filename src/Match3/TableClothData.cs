namespace Match3
{
    /// <summary>
    /// Serialized table cloth block covering (x, y) to (x + width - 1, y + height - 1); it is
    /// cleared by collecting its target type.
    /// </summary>
    [System.Serializable]
    public class TableClothData
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public TargetType targetType;
        public int amount;
    }
}
