using System;
using com.calnero.core.assetloader;
using UnityEngine;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// The game's asset loader on top of AssetBundleManager; collections are the assets of the
    /// collections bundle named at construction.
    /// </summary>
    public class AssetLoader : IAssetLoader
    {
        private readonly string _collectionsBundleName;
        private readonly AssetBundleManager _assetBundleManager;

        public AssetLoader(string collectionsBundleName, AssetBundleManager assetBundleManager)
        {
            _collectionsBundleName = collectionsBundleName;
            _assetBundleManager = assetBundleManager;
        }

        public bool IsReady()
        {
            return _assetBundleManager.IsReady();
        }

        public bool IsBundleCached(string bundleName)
        {
            return _assetBundleManager.IsCached(bundleName);
        }

        public void PrefetchAssetBundle(string bundleName, Action<bool> onComplete)
        {
            _assetBundleManager.GetAssetBundle(bundleName, bundle => onComplete(bundle != null));
        }

        public void LoadAsset<T>(string bundleName, string assetName, Action<T> onLoaded) where T : UnityEngine.Object
        {
            _assetBundleManager.GetAssetBundle(bundleName, bundle => onLoaded(bundle != null ? bundle.LoadAsset<T>(assetName) : null));
        }

        public void ReadCollection<T>(string collectionName, Action<T> onLoaded) where T : UnityEngine.Object
        {
            LoadAsset(_collectionsBundleName, collectionName, onLoaded);
        }

        /// <summary>Bundles stay loaded for the whole session, so the bundle is held for its owner as is.</summary>
        public void GetAssetBundleLocked(string bundleName, string lockOwner, Action<AssetBundle> onLoaded)
        {
            _assetBundleManager.GetAssetBundle(bundleName, onLoaded);
        }
    }
}
