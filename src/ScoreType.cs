/// <summary>
/// Subtypes of score exchanges: the player's counted values. 1 is coins, 2 stars and 3 lives, the
/// numbers the level and gift rewards use.
/// </summary>
public enum ScoreType
{
    Coin = 1,
    COIN = Coin,
    Life = 3,
    Gear,
    BugSpray,
    BrushRot,
    SodaOpener,
    Hole,
    DeliveryEventBadge,
    OrangeEventBadge,
    TournamentStar
}
