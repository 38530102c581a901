using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Zenject;

namespace PuzzleCafe.Lobby.Exchange
{
    /// <summary>
    /// Applies booster exchanges to the inventory, where boosters are capped per kind.
    /// </summary>
    public class BoosterExchangeHandler
    {
        [Inject] private InventoryManager _inventoryManager;

        public void Exchange(ExchangeData exchange, int reasonId, int reasonItemId)
        {
            _inventoryManager.Process(exchange, reasonId, reasonItemId);
        }
    }
}
