using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

/// <summary>
/// A set of rewards (e.g. a daily gift or a tournament rank reward), found by its name; its
/// number identifies it in logs.
/// </summary>
[Serializable]
public class RewardPack
{
    public int Id;
    public string Name;
    public List<ExchangeData> Rewards = new List<ExchangeData>();
}
