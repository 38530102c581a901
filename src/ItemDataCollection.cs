using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every map item, read from the "Items" collection.
/// </summary>
public class ItemDataCollection : ScriptableObject
{
    public List<ItemData> Items = new List<ItemData>();
}
