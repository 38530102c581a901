using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using UnityEngine;

/// <summary>
/// Finds reward packs by name in the RewardPackCollection.
/// </summary>
public class RewardPackManager : ZenjectBaseManager<RewardPackManager>
{
    private RewardPackCollection _collection;

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<RewardPackCollection>("RewardPacks", collection => _collection = collection);
        yield return WaitForAssets();
        SetManagerReady();
    }

    /// <summary>The pack with this name, or null when there is none.</summary>
    public RewardPack Get(string name)
    {
        return _collection.RewardPacks.Find(p => p.Name == name);
    }

    /// <summary>One of the packs with these names, chosen at random; null when none exists.</summary>
    public RewardPack Pick(string[] names)
    {
        var packs = new List<RewardPack>();
        foreach (var name in names)
        {
            var pack = Get(name);
            if (pack != null)
                packs.Add(pack);
        }
        return packs.Count == 0 ? null : packs[Random.Range(0, packs.Count)];
    }
}
