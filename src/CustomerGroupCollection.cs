using UnityEngine;

/// <summary>
/// The "CustomerGroups" collection of the content server, which the cutscene editor can fetch.
/// </summary>
public class CustomerGroupCollection : ScriptableObject
{
}
