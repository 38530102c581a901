/*
 * Lets callers pass a BoosterType sub-type to InventoryManager.GetValue by casting it to the int
 * sub-type.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using Match3;

public static class InventoryManagerBoosterExtension
{
    public static int GetValue(this InventoryManager im, ExchangeType type, BoosterType subType)
    {
        return im.GetValue(type, (int)subType);
    }
}
