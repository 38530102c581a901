namespace Match3
{
    /// <summary>
    /// Kinds of drops. The colour values match TargetType's colour values, so a colour casts
    /// straight to its target.
    /// </summary>
    public enum DropType
    {
        None,
        Color1,
        Color2,
        Color3,
        Color4,
        Color5,
        Color6,
        RandomColor,
        FireworkHorizontal,
        FireworkVertical,
        Bomb,
        Plane,
        Rainbow,
        Almond,
        CookieAnimal1
    }
}
