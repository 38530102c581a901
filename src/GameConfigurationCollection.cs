using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tunable settings (the "Settings" collection), each a name with its value as text.
/// </summary>
public class GameConfigurationCollection : ScriptableObject
{
    public List<GameConfigurationEntity> Configurations;
}
