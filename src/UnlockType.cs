/// <summary>
/// The kinds of things the player unlocks as the game goes on.
/// </summary>
public enum UnlockType
{
    Area,
    Booster
}
