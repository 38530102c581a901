using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every food, read from the "Foods" collection.
/// </summary>
public class FoodInfoCollection : ScriptableObject
{
    public List<FoodInfo> Foods = new List<FoodInfo>();
}
