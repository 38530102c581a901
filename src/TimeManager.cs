using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using FluxCore.Adaptors;
using FluxCore.DataGenerator;
using UnityEngine;

/// <summary>
/// Timers on server time, kept by owner object and key and saved so they outlive a restart. The
/// entry's log is the saved record; the entry counts as active while its time is not over. An
/// entry bound to its owner's ITimeRegister tells it when it ends and is then removed (a
/// repeating one starts its next period). Entries loaded after a restart are unbound until their
/// owner rebinds them, so one that ended meanwhile is told then.
/// </summary>
public class TimeManager : ZenjectBaseManager<TimeManager>
{
    private const string FilePath = "TimeEntries.json";

    private Dictionary<string, ActiveTimeEntry> _entries = new Dictionary<string, ActiveTimeEntry>();

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    protected override IEnumerator InitializeManager()
    {
        _entries = JsonSupport.LoadFromPersistent<Dictionary<string, ActiveTimeEntry>>(FilePath);
        SetManagerReady();
        yield break;
    }

    private void Update()
    {
        if (!IsReady())
            return;
        foreach (var pair in _entries.Where(e => e.Value.register != null && e.Value.GetSecondsToFinish() <= 0d).ToList())
            Finish(pair.Key, pair.Value);
    }

    private void Finish(string fullKey, ActiveTimeEntry entry)
    {
        var callTimes = 1;
        if (entry.isRepeating)
        {
            var elapsed = (Timestamp.GetServerDateTime() - entry.beginDate).TotalSeconds;
            callTimes = Math.Max(1, (int)(elapsed / entry.durationSeconds));
            entry.beginDate = entry.beginDate.AddSeconds(callTimes * entry.durationSeconds);
        }
        else
        {
            _entries.Remove(fullKey);
        }
        SaveEntries();
        entry.register.onTimeFinish(fullKey.Substring(fullKey.IndexOf('/') + 1), callTimes);
    }

    private static string Key(GameObject owner, string key)
    {
        return owner.name + "/" + key;
    }

    private void SaveEntries()
    {
        JsonSupport.SaveToPersistent(FilePath, _entries);
    }

    public void startTimeEntry(GameObject owner, string key, float seconds, bool isRepeating = false)
    {
        _entries[Key(owner, key)] = new ActiveTimeEntry
        {
            beginDate = Timestamp.GetServerDateTime(), durationSeconds = seconds, isRepeating = isRepeating,
            register = owner.GetComponent<ITimeRegister>()
        };
        SaveEntries();
    }

    /// <summary>Moves an entry to the given begin and end and binds it to its owner.</summary>
    public void updateAndReboundTimeEntry(GameObject owner, string key, DateTime endDate, DateTime beginDate)
    {
        if (!_entries.TryGetValue(Key(owner, key), out var entry))
            _entries[Key(owner, key)] = entry = new ActiveTimeEntry();
        entry.beginDate = beginDate;
        entry.durationSeconds = (endDate - beginDate).TotalSeconds;
        entry.register = owner.GetComponent<ITimeRegister>();
        SaveEntries();
    }

    /// <summary>Binds the owner's saved entries to it; those that ended meanwhile are told on the next frame.</summary>
    public void reboundAllUnboundedTimeEntries(GameObject owner)
    {
        var register = owner.GetComponent<ITimeRegister>();
        foreach (var pair in _entries.Where(e => e.Key.StartsWith(owner.name + "/") && e.Value.register == null))
            pair.Value.register = register;
    }

    public ActiveTimeEntry getActiveEntry(GameObject owner, string key)
    {
        return activeEntryExists(owner, key) ? _entries[Key(owner, key)] : null;
    }

    public bool activeEntryExists(GameObject owner, string key)
    {
        return _entries.TryGetValue(Key(owner, key), out var entry) && entry.GetSecondsToFinish() > 0d;
    }

    public ActiveTimeEntry getActiveEntryLog(GameObject owner, string key)
    {
        return _entries.TryGetValue(Key(owner, key), out var entry) ? entry : null;
    }

    public bool activeEntryLogExists(GameObject owner, string key)
    {
        return _entries.ContainsKey(Key(owner, key));
    }

    public void deleteTimeEntry(GameObject owner, string key)
    {
        if (_entries.Remove(Key(owner, key)))
            SaveEntries();
    }

    public void deleteTimeEntryLog(GameObject owner, string key)
    {
        deleteTimeEntry(owner, key);
    }
}
