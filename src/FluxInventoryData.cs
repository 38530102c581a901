using System.Collections.Generic;

/// <summary>The "Inventory" section: amounts per booster type and per score type (coin is "1").</summary>
public class FluxInventoryData : SerializableData
{
    public Dictionary<string, int> Booster = new Dictionary<string, int>();
    public Dictionary<string, int> Score = new Dictionary<string, int>();
}
