using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using FluxCore.Adaptors;
using UnityEngine;
using Zenject;

/// <summary>
/// Time-limited unlimited use of a kind (e.g. unlimited lives). Each kind keeps its end time in
/// server time, saved in PlayerPrefs, and the activated, extended and finished signals tell when
/// it starts, grows and runs out.
/// </summary>
public class UnlimitedTypeManager : ZenjectBaseManager<UnlimitedTypeManager>
{
    [Inject] private SignalBus _signalBus;

    private const string EndTimeKey = "UnlimitedTypeEnd.";

    private readonly Dictionary<UnlimitedType, DateTime> _endTimes = new Dictionary<UnlimitedType, DateTime>();

    protected override bool IsUseAssetLoader => false;

    protected override void LoadData()
    {
        foreach (UnlimitedType type in Enum.GetValues(typeof(UnlimitedType)))
        {
            if (PlayerPrefs.HasKey(EndTimeKey + type))
                _endTimes[type] = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(EndTimeKey + type)));
        }
    }

    protected override void SaveData(bool isImmediate = false)
    {
        foreach (var pair in _endTimes)
            PlayerPrefs.SetString(EndTimeKey + pair.Key, pair.Value.ToBinary().ToString());
    }

    protected override IEnumerator InitializeManager()
    {
        LoadData();
        SetManagerReady();
        yield break;
    }

    public bool IsActive(UnlimitedType type)
    {
        return GetRemainingTime(type) > 0;
    }

    /// <summary>Whole seconds left, 0 when the kind is not active.</summary>
    public int GetRemainingTime(UnlimitedType type)
    {
        DateTime end;
        if (!_endTimes.TryGetValue(type, out end))
            return 0;
        return Math.Max(0, (int)Math.Ceiling((end - Timestamp.GetServerDateTime()).TotalSeconds));
    }

    /// <summary>
    /// Adds seconds of unlimited use: extends a running period, or starts a new one from now.
    /// </summary>
    public void Add(UnlimitedType type, int seconds)
    {
        var wasActive = IsActive(type);
        var start = wasActive ? _endTimes[type] : Timestamp.GetServerDateTime();
        _endTimes[type] = start.AddSeconds(seconds);
        Save();
        if (wasActive)
            _signalBus.Fire(new UnlimitedTypeExtendedSignal());
        else
            _signalBus.Fire(new UnlimitedTypeActivatedSignal());
    }

    /// <summary>Ends each kind whose time has run out and tells the listeners.</summary>
    private void Update()
    {
        if (!IsReady())
            return;
        foreach (var type in new List<UnlimitedType>(_endTimes.Keys))
        {
            if (IsActive(type))
                continue;
            _endTimes.Remove(type);
            PlayerPrefs.DeleteKey(EndTimeKey + type);
            _signalBus.Fire(new UnlimitedTypeFinishedSignal());
        }
    }
}
