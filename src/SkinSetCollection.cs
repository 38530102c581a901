using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every skin set, read from the "Skins" collection.
/// </summary>
public class SkinSetCollection : ScriptableObject
{
    public List<SkinSetData> SkinSets = new List<SkinSetData>();
}
