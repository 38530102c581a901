using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every reward pack of the game, read from the collections bundle.
/// </summary>
public class RewardPackCollection : ScriptableObject
{
    public List<RewardPack> RewardPacks = new List<RewardPack>();
}
