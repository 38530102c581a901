using System;
using UnityEngine;

namespace com.calnero.core.assetloader
{
    /// <summary>
    /// Loads assets from the game's asset bundles, downloading a bundle first when it is not
    /// cached yet. Results come through callbacks, on a later frame.
    /// </summary>
    public interface IAssetLoader
    {
        bool IsReady();

        bool IsBundleCached(string bundleName);

        /// <summary>Brings the bundle into the cache; the callback tells whether it could be loaded.</summary>
        void PrefetchAssetBundle(string bundleName, Action<bool> onComplete);

        /// <summary>Loads one asset; the callback gets null when the bundle or asset is missing.</summary>
        void LoadAsset<T>(string bundleName, string assetName, Action<T> onLoaded) where T : UnityEngine.Object;

        /// <summary>Loads a collection (a data asset) from the collections bundle.</summary>
        void ReadCollection<T>(string collectionName, Action<T> onLoaded) where T : UnityEngine.Object;

        /// <summary>Loads a whole bundle and keeps it loaded for the owner.</summary>
        void GetAssetBundleLocked(string bundleName, string lockOwner, Action<AssetBundle> onLoaded);
    }
}
