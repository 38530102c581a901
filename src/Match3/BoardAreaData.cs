namespace Match3
{
    /// <summary>
    /// Serialized extra board area, a rectangle of squares played in turn on multiple-board
    /// levels.
    /// </summary>
    [System.Serializable]
    public class BoardAreaData
    {
        public int index;
        public int startX;
        public int startY;
        public int endX;
        public int endY;
        public bool isSeparated;
    }
}
