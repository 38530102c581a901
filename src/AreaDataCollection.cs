using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every area, read from the "Areas" collection.
/// </summary>
public class AreaDataCollection : ScriptableObject
{
    public List<AreaData> Areas = new List<AreaData>();
}
