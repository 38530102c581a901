using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Common" section: the player's level and names, and which device saved it last and when.
/// A new player starts at level 1.
/// </summary>
public class FluxCommonData : SerializableData
{
    public int Level = 1;
    /// <summary>The app version the save was last brought up to; a new save starts at the installed one.</summary>
    public string Version = Application.version;
    public string Name;
    public string PetName;
    public int TotalPayment;
    public string LastDevice;
    /// <summary>Server time in seconds of the last save.</summary>
    public long LastUpdateTime;
    /// <summary>Last save time in seconds per device id.</summary>
    public Dictionary<string, long> UpdateHistory = new Dictionary<string, long>();
}
