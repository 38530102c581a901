using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Counts locks by key and tells its action whether anything is locked: the action gets false
/// when the first lock is added and true when the last one is removed. A key locked twice must
/// be released twice; releasing a key that holds no lock does nothing.
/// </summary>
public class ActionKeyCounter
{
    private readonly Action<bool> _action;
    private readonly Dictionary<string, int> _locks = new Dictionary<string, int>();

    public ActionKeyCounter(Action<bool> action)
    {
        _action = action;
    }

    public void AddLock(string key)
    {
        _locks.TryGetValue(key, out var count);
        _locks[key] = count + 1;
        if (_locks.Count == 1 && count == 0)
            _action(false);
    }

    public void RemoveLock(string key)
    {
        if (!_locks.TryGetValue(key, out var count))
            return;

        if (count > 1)
        {
            _locks[key] = count - 1;
            return;
        }

        _locks.Remove(key);
        if (_locks.Count == 0)
            _action(true);
    }

    /// <summary>The held keys with their lock counts, one "key: count" a line.</summary>
    public string LogDictionary()
    {
        return string.Join("\n", _locks.Select(l => l.Key + ": " + l.Value));
    }
}
