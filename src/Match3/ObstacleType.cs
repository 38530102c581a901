namespace Match3
{
    /// <summary>
    /// Obstacle kinds. The trailing number is the stage: a hit on stage N turns it into stage N-1,
    /// and stage 1 is the last one, the base type of its family.
    /// </summary>
    public enum ObstacleType
    {
        None,
        Box1, Box2, Box3, Box4, Box5,
        BlackBox1, BlackBox2, BlackBox3, BlackBox4, BlackBox5,
        Biscuit1, Biscuit2, Biscuit3,
        Chain1, Chain2,
        Barrel1, Barrel2, Barrel3,
        Stone1, Stone2, Stone3,
        Candle1, Candle2,
        Coconut1, Coconut2, Coconut3,
        IceCube1, IceCube2,
        BreadsterSingle, BreadsterDouble1, BreadsterDouble2,
        Honey1, Honey2, Honey3, Honey4, Honey5, Honey6,
        IceCream1, IceCream2,
        IceCreamSpecial1, IceCreamSpecial2,
        Jam1,
        Garland1, Garland2, Garland3, Garland4,
        Bowl1, Bowl2,
        Carpet1,
        BlockPlaceholder,
        WallUp, WallDown, WallLeft, WallRight
    }
}
