/*
 * Lists the board-editing actions a debug tool can apply, one value per action: swapping, erasing,
 * placing boosters and obstacles, and walls on each of the four sides of a square.
 */
namespace Match3
{
    /// <summary>
    /// The board-editing tool that the debug panel (ActionSelectionPopup) picks for DebugManager.
    /// </summary>
    public enum DebugActionMode
    {
        /// <summary>
        /// Swap is the first value, so it is the default (0) for any field of this type left unset.
        /// </summary>
        Swap,
        EraseAll,
        EraseDrop,
        Hammer,
        RainbowHammer,
        Plane,
        FireworkH,
        FireworkV,
        Bomb,
        Rainbow,
        RandomDrop,
        Obstacle,
        IceCube,
        Chain,
        Coconut,
        Stone,
        Barrel,
        BreadsterDouble,
        BreadsterSingle,
        Honey,
        Almond,
        Candle,
        IceCream,
        IceCreamSpecial,
        WallLeft,
        WallRight,
        WallBottom,
        WallUp,
        Jam,
        Carpet,
        Garland,
        BlackBox
    }
}
