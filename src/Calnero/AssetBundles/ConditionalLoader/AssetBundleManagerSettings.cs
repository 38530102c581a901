using System;
using System.Collections.Generic;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// Settings of the bundle manager, set on the installer.
    /// </summary>
    [Serializable]
    public class AssetBundleManagerSettings
    {
        /// <summary>Bundles cached by an app older than this version are downloaded again.</summary>
        public string ClearCacheVersionLimit;

        public List<string> ActiveVariants;
    }
}
