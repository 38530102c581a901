namespace PuzzleCafe.Lobby.Exchange
{
    /// <summary>
    /// Applies booster exchanges to the inventory, where boosters are capped per kind; the inventory's
    /// booster handler holds those rules, so it is applied as a score exchange is.
    /// </summary>
    public class BoosterExchangeHandler : ScoreExchangeHandler
    {
    }
}
