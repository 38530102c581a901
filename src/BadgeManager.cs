/*
 * Tracks badge names in a set that survives restarts through PlayerPrefs, stored as one '|'-joined
 * string. Initialization loads that string and starts listening for gifts, which raise the inbox
 * badge. Every real change goes through Changed, which saves the set and then fires BadgeSignal so
 * views can redraw.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using UnityEngine;
using Zenject;

/// <summary>
/// Keeps the "new" badges by name (for example "taskpopup.news") between sessions, so a badge
/// shows until the player has looked at what it marks.
/// </summary>
public class BadgeManager : ZenjectBaseManager<BadgeManager>
{
    private const string BadgesKey = "Badges";

    [Inject] private SignalBus _signalBus;

    private readonly HashSet<string> _badges = new HashSet<string>();

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    protected override IEnumerator InitializeManager()
    {
        LoadData();
        _signalBus.Subscribe<GiftReceivedSignal>(() => AddBadge("taskpopup.inbox"));
        SetManagerReady();
        yield break;
    }

    public void AddBadge(string badgeName)
    {
        // HashSet.Add returns false for a name already present, so a repeated badge neither saves
        // nor signals.
        if (_badges.Add(badgeName))
            Changed();
    }

    public void ClearBadge(string badgeName)
    {
        // Remove returns false for an absent name, so clearing a missing badge does nothing.
        if (_badges.Remove(badgeName))
            Changed();
    }

    public bool HasBadge(string badgeName)
    {
        return _badges.Contains(badgeName);
    }

    private void Changed()
    {
        Save();
        _signalBus.Fire(new BadgeSignal());
    }

    protected override void LoadData()
    {
        var saved = PlayerPrefs.GetString(BadgesKey, "");
        // Splitting an empty saved string yields one empty entry, and the filter drops it. For
        // example, "a||b" loads as "a" and "b".
        _badges.UnionWith(saved.Split('|').Where(b => b.Length > 0));
    }

    protected override void SaveData(bool isImmediate = false)
    {
        PlayerPrefs.SetString(BadgesKey, string.Join("|", _badges));
    }
}
