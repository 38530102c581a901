/*
 * Lets callers pass a ScoreType sub-type to InventoryManager.GetValue by casting it to the int
 * sub-type.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;

public static class InventoryManagerScoreExtension
{
    public static int GetValue(this InventoryManager im, ExchangeType type, ScoreType subType)
    {
        return im.GetValue(type, (int)subType);
    }
}
