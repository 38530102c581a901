namespace Match3
{
    /// <summary>
    /// Serialized portal: drops falling into (inX, inY) come out at (outX, outY).
    /// </summary>
    [System.Serializable]
    public class PortalData
    {
        public int inX;
        public int inY;
        public int outX;
        public int outY;
    }
}
