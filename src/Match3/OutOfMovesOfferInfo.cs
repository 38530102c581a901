namespace Match3
{
    /// <summary>
    /// One out-of-moves offer: its coin price and the moves and power-ups it gives. order is the
    /// offer's place in a level's sequence of offers; the test group flags mark its groups.
    /// </summary>
    [System.Serializable]
    public class OutOfMovesOfferInfo
    {
        public int id;
        public int order;
        public int minLevel;
        public int coinPrice;
        public int moveAmount;
        public int planeAmount;
        public int bombAmount;
        public int rainbowAmount;
        public int fireworkAmount;
        public bool testGroupA;
        public bool testGroupB;
        public bool testGroupC;
    }
}
