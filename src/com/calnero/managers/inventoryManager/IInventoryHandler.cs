using com.calnero.managers.exchangeManager;

namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// Rules of one exchange type in the inventory: whether a change is allowed and the value it
    /// leaves.
    /// </summary>
    public interface IInventoryHandler
    {
        ExchangeType Type { get; }

        bool IsValid(int amount, ExchangeData exchange, int reasonId, int reasonItemId);

        int Clamp(int amount, ExchangeData exchange, int reasonId, int reasonItemId);

        void OnProcessed(int amount, ExchangeData exchange, int reasonId, int reasonItemId);
    }
}
