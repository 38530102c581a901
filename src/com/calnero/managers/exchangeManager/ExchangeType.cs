namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Kind of an exchange, which picks the handler that applies it. Score, Inventory, Requirement,
    /// Currency, Resource, RealMoney and Loot are names the game uses for the same counted values
    /// (coins, stars, lives, badges), so they share one value and one store.
    /// </summary>
    public enum ExchangeType
    {
        None = 0,
        Score = 1,
        Inventory = Score,
        Requirement = Score,
        Currency = Score,
        Resource = Score,
        RealMoney = Score,
        Loot = Score,
        Booster = 2,
        /// <summary>Time-limited unlimited use (e.g. unlimited lives); the value is in seconds.</summary>
        Utility = 3
    }
}
