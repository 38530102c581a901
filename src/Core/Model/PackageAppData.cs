using System;

namespace Core.Model
{
    /// <summary>
    /// How the shop shows a package: its icon and badges, and whether it waits for the starter pack.
    /// </summary>
    [Serializable]
    public class PackageAppData
    {
        public string SpriteName;
        public bool BestPrice;
        public bool MostPopular;
        public bool IsSale;
        public bool AfterStarterPack;
    }
}
