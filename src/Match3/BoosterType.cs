namespace Match3
{
    /// <summary>
    /// Booster kinds; the value is the booster's inventory sub type.
    /// </summary>
    public enum BoosterType
    {
        Rainbow,
        BombAndFirework,
        DoublePlanes,
        Hammer,
        RainbowHammer
    }
}
