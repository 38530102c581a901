/*
 * Inventory rules for score items. Validation rejects changes that would go below zero. Clamping
 * holds lives between 0 and LifeManager.MaxLife and leaves other score sub-types without a bound.
 * GetDiffType maps five score sub-types to their difficulty category, with Score as the fallback.
 * Nothing happens after a change is processed.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.rewardManager;
using Match3;
using UnityEngine;

internal class ScoreInventoryHandler : IInventoryHandler
{
    public ExchangeType Type { get { return ExchangeType.Score; } }

    /// <summary>
    /// For example, a balance of 2 with a change of -3 gives -1 and is rejected, while -2 gives 0
    /// and is allowed.
    /// </summary>
    public bool IsValid(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        if (amount + exchange.Value < 0)
            return false;

        return true;
    }

    public int Clamp(int amount, ExchangeData exchange, int reasonId, int reasonItemId)
    {
        int finalValue = 0;

        // SubType is cast to ScoreType; only Life is bounded, and every other sub-type returns the
        // plain sum.
        switch ((ScoreType)exchange.SubType)
        {
            case ScoreType.Life:
                // Lives are capped at LifeManager.MaxLife.
                finalValue = Mathf.Clamp(amount + exchange.Value, 0, LifeManager.MaxLife);
                break;

            default:
                finalValue = amount + exchange.Value;
                break;
        }

        return finalValue;
    }

    public int GetDiffType(int subType)
    {
        // Sub-types not listed, Life among them, fall back to DifficultyType.Score.
        switch (subType)
        {
            case (int)ScoreType.BugSpray: return (int)DifficultyType.Bug;
            case (int)ScoreType.BrushRot: return (int)DifficultyType.Bone;
            case (int)ScoreType.Gear: return (int)DifficultyType.Slot;
            case (int)ScoreType.SodaOpener: return (int)DifficultyType.Tile;
            case (int)ScoreType.Hole: return (int)DifficultyType.Hole;
            default: return (int)DifficultyType.Score;
        }
    }

    public void OnProcessed(int amount, ExchangeData exchange, int reasonId, int reasonItemId) { }
}
