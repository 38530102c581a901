using UnityEngine;

/// <summary>
/// The "SkinGroups" collection of the content server, which the cutscene editor can fetch.
/// </summary>
public class SkinGroupCollection : ScriptableObject
{
}
