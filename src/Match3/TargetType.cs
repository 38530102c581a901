namespace Match3
{
    /// <summary>
    /// Kinds of level goals. Color1 to Color6 share their values with DropType's colours.
    /// </summary>
    public enum TargetType
    {
        None,
        Color1,
        Color2,
        Color3,
        Color4,
        Color5,
        Color6,
        Firework,
        Bomb,
        Plane,
        Rainbow,
        AnyPowerUp,
        Almond,
        CookieAnimal1,
        AnyCookie,
        Box,
        Biscuit,
        Chain,
        Coconut,
        Stone,
        Candle,
        IceCube,
        Honey,
        IceCream,
        IceCreamSpecial,
        Jam,
        Bowl,
        Barrel,
        BlackBox,
        Breadster,
        Carpet,
        Gnome,
        Cupcake,
        Pie,
        Smoothie
    }
}
