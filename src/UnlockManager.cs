using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using FluxCore.DataGenerator;
using Zenject;

/// <summary>
/// Keeps what the player has unlocked, in the "Unlock" save section, and tells the game when
/// something new unlocks.
/// </summary>
public class UnlockManager : ZenjectBaseManager<UnlockManager>
{
    private const string DataKey = "Unlock";

    [Inject] private DataManager _dataManager;
    [Inject] private SignalBus _signalBus;

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _dataManager.IsReady();
    }

    public bool IsUnlocked(UnlockType type, int id)
    {
        return Unlocked(_dataManager.GetData<FluxUnlockData>(DataKey), type).Contains(id);
    }

    /// <summary>Unlocks the item if it is still locked; answers whether it was newly unlocked.</summary>
    public bool Unlock(UnlockType type, int id)
    {
        var data = _dataManager.GetData<FluxUnlockData>(DataKey);
        var unlocked = Unlocked(data, type);
        if (unlocked.Contains(id))
            return false;

        unlocked.Add(id);
        _dataManager.SetData(DataKey, data);
        _signalBus.Fire(new UnlockSignal());
        return true;
    }

    private static List<int> Unlocked(FluxUnlockData data, UnlockType type)
    {
        return type == UnlockType.Area ? data.Area : data.Booster;
    }
}
