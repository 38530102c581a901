using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// used to prevent more than 1 quest to raise a flag.
///
/// use case:
/// if there are 2 tutorial quests to start, both of them have flags to open action rights,
/// but if we open the second flag right after the first, it might cause misses, because
/// quest system uses a reactive system with 1 seconds intervals.
///
/// so by using this as a dictionary it is possible to prevent 2 quests to raise the same flag.
/// </summary>
public class KeyCounter
{
    /// <summary>
    /// When true, each key counts as one lock however many times it is added, and a single
    /// RemoveLock clears it.
    /// </summary>
    private readonly bool _isUniqueCount;

    private Dictionary<string, int> _keys = new Dictionary<string, int>();

    public KeyCounter(bool isUniqueCount = false)
    {
        _isUniqueCount = isUniqueCount;
    }

    /// <summary>
    /// In counting mode, a key must be removed as many times as it was added before IsOpen returns
    /// true.
    /// </summary>
    public virtual void AddLock(string key)
    {
        if (!_keys.ContainsKey(key))
        {
            _keys.Add(key, 0);
        }

        if (_isUniqueCount)
            _keys[key] = 1;
        else
            _keys[key]++;
    }

    public virtual void RemoveLock(string key)
    {
        if (_keys.ContainsKey(key))
        {
            if (_isUniqueCount)
                _keys[key] = 0;
            else
                _keys[key]--;

            if (_keys[key] == 0)
            {
                _keys.Remove(key);
            }
        }
        else if (!_isUniqueCount)
        {
            Debug.LogError("key " + key + " is not in the dictionary.");
        }
    }

    /// <summary>
    /// Open only when no key holds a lock.
    /// </summary>
    public bool IsOpen()
    {
        return (_keys.Count == 0);
    }

    public void Reset()
    {
        _keys = new Dictionary<string, int>();
    }

    public string LogDictionary()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, int> kvPair in _keys)
        {
            sb.AppendFormat("{0}:{1}, ", kvPair.Key, kvPair.Value);
        }

        return sb.ToString();
    }
}
