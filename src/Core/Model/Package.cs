using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

namespace Core.Model
{
    /// <summary>
    /// A package sold in the shop: its store product id, shop category ("coin", "pack",
    /// "starter_pack") and order, its price in US dollars and what the player gets.
    /// </summary>
    [Serializable]
    public class Package
    {
        public string id;
        public string category;
        public int displayOrder;
        public decimal price;
        public List<ExchangeData> exchanges = new List<ExchangeData>();
        public PackageAppData appData = new PackageAppData();

        public PackageAppData GetAppData()
        {
            return appData;
        }
    }
}
