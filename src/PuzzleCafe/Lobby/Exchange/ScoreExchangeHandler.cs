using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Zenject;

namespace PuzzleCafe.Lobby.Exchange
{
    /// <summary>
    /// Applies score exchanges (coins, stars, lives, badges) to the inventory.
    /// </summary>
    public class ScoreExchangeHandler
    {
        [Inject] private InventoryManager _inventoryManager;

        public void Exchange(ExchangeData exchange, int reasonId, int reasonItemId)
        {
            _inventoryManager.Process(exchange, reasonId, reasonItemId);
        }
    }
}
