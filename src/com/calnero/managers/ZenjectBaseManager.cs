using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.assetloader;
using FluxCore;
using UnityEngine;
using Zenject;

namespace com.calnero.managers
{
    /// <summary>
    /// Lifecycle of the game's managers. On Start a manager waits until CanInitialize holds (by
    /// default, until the asset loader is ready when the manager uses it), preloads its assets,
    /// then runs InitializeManager, which calls SetManagerReady when the manager can be used.
    /// Loads requested through ReadCollection, LoadAsset and GetAssetBundleLocked are counted, so
    /// WaitForAssets waits until all of them have answered.
    /// </summary>
    public abstract class ZenjectBaseManager<T> : MonoBehaviour, IManager, IDisposable where T : ZenjectBaseManager<T>
    {
        [Inject] private IAssetLoader _assetLoader;

        private bool _isReady;
        private int _waitingAssets;
        private readonly List<Action> _activationCallbacks = new List<Action>();

        /// <summary>Whether the manager loads through the asset loader and so must wait for it.</summary>
        protected virtual bool IsUseAssetLoader
        {
            get { return true; }
        }

        private void Start()
        {
            StartCoroutine(Initialize());
        }

        private IEnumerator Initialize()
        {
            yield return new WaitUntil(CanInitialize);
            yield return PreloadAssets();
            yield return InitializeManager();
        }

        protected virtual bool CanInitialize()
        {
            return !IsUseAssetLoader || _assetLoader.IsReady();
        }

        protected virtual IEnumerator PreloadAssets()
        {
            yield break;
        }

        protected virtual IEnumerator InitializeManager()
        {
            SetManagerReady();
            yield break;
        }

        protected virtual void LoadData()
        {
        }

        protected virtual void SaveData(bool isImmediate = false)
        {
        }

        protected void Save()
        {
            SaveData();
        }

        public bool IsReady()
        {
            return _isReady;
        }

        /// <summary>Marks the manager ready and runs the callbacks that waited for it.</summary>
        protected void SetManagerReady()
        {
            _isReady = true;
            var callbacks = _activationCallbacks.ToArray();
            _activationCallbacks.Clear();
            foreach (var callback in callbacks)
                callback();
        }

        /// <summary>Runs the callback now if the manager is ready, otherwise once it is. Callers that run it
        /// as a coroutine get one that ends at once.</summary>
        public IEnumerator WaitForActivation(Action callback)
        {
            if (_isReady)
                callback();
            else
                _activationCallbacks.Add(callback);
            return Enumerable.Empty<object>().GetEnumerator();
        }

        protected void ReadCollection<TCollection>(string collectionName, Action<TCollection> onLoaded) where TCollection : UnityEngine.Object
        {
            _waitingAssets++;
            _assetLoader.ReadCollection<TCollection>(collectionName, collection =>
            {
                _waitingAssets--;
                onLoaded(collection);
            });
        }

        protected void LoadAsset<TAsset>(string bundleName, string assetName, Action<TAsset> onLoaded) where TAsset : UnityEngine.Object
        {
            _waitingAssets++;
            _assetLoader.LoadAsset<TAsset>(bundleName, assetName, asset =>
            {
                _waitingAssets--;
                onLoaded(asset);
            });
        }

        protected void GetAssetBundleLocked(string bundleName, string lockOwner, Action<AssetBundle> onLoaded)
        {
            _waitingAssets++;
            _assetLoader.GetAssetBundleLocked(bundleName, lockOwner, bundle =>
            {
                _waitingAssets--;
                onLoaded(bundle);
            });
        }

        protected bool IsWaitingAnyAsset()
        {
            return _waitingAssets > 0;
        }

        protected IEnumerator WaitForAssets()
        {
            while (_waitingAssets > 0)
                yield return null;
        }

        public virtual void Dispose()
        {
            _activationCallbacks.Clear();
        }
    }
}
