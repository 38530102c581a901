/*
 * Inventory rules for booster items. Validation rejects any change that would leave a negative
 * balance. Clamping keeps the three listed booster kinds between 0 and maxCount, and lets other
 * booster sub-types pass without a bound. Every booster maps to the Booster difficulty type, and
 * nothing happens after a change is processed.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.rewardManager;
using Match3;
using UnityEngine;

internal class BoosterInventoryHandler : IInventoryHandler
{
    /// <summary>
    /// Upper bound that Clamp applies to the three listed booster kinds; for example, a balance of
    /// 95 plus a grant of 10 is stored as 99.
    /// </summary>
    int maxCount = 99;
    public ExchangeType Type { get { return ExchangeType.Booster; } }

    public bool IsValid(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        if (amount + exchange.Value < 0)
            return false;

        return true;
    }

    public int Clamp(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        int finalValue = 0;

        // SubType is cast to BoosterType, so any value not listed falls to default and the sum is
        // returned with no bounds.
        switch ((BoosterType)exchange.SubType)
        {
            case BoosterType.BombAndFirework:
                finalValue = Mathf.Clamp(amount + exchange.Value, 0, maxCount);
                break;
            case BoosterType.DoublePlanes:
                finalValue = Mathf.Clamp(amount + exchange.Value, 0, maxCount);
                break;
            case BoosterType.Rainbow:
                finalValue = Mathf.Clamp(amount + exchange.Value, 0, maxCount);
                break;

            default:
                finalValue = amount + exchange.Value;
                break;
        }

        return finalValue;
    }

    public int GetDiffType(int subType)
    {
        return (int)DifficultyType.Booster;
    }

    public void OnProcessed(int amount, ExchangeData exchange, int reasonId, int reasonItemId) { }
}
