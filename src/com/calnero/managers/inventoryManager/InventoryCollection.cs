using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using UnityEngine;

namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// The values a new player's inventory starts with.
    /// </summary>
    public class InventoryCollection : ScriptableObject
    {
        public List<ExchangeData> InitialValues = new List<ExchangeData>();
    }
}
