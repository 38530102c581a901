using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using com.calnero.requirements;
using UnityEngine;
using Zenject;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// Keeps the game's asset bundles (folders under data/AssetBundles). A bundle that is not
    /// cached is downloaded first: once its requirement holds and the download is confirmed it
    /// joins the queue, which caches one bundle a frame. Loaded bundles stay loaded for the
    /// session. Each start and stop of the queue is fired as StatusInfo on the signal bus.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        private const string CachePref = "AssetBundleManager.Cache";
        private const string CacheVersionPref = "AssetBundleManager.CacheVersion";

        /// <summary>State of the downloader, fired when the download queue starts or stops.</summary>
        public class StatusInfo
        {
            public bool IsDownloadQueueRunning;

            /// <summary>Hash of the bundle content, so error reports tell which content was used.</summary>
            public string DownloaderHash;
        }

        [Inject] private AssetBundleManagerSettings _settings;
        [Inject] private IRequirementController _requirementController;
        [Inject] private DownloadConfirmFactory _downloadConfirmFactory;
        [Inject] private SignalBus _signalBus;

        private readonly Dictionary<string, AssetBundle> _loadedBundles = new Dictionary<string, AssetBundle>();
        private readonly List<string> _downloadQueue = new List<string>();
        private List<string> _cachedBundles;
        private List<string> _backgroundBundles;
        private bool _isReady;

        public StatusInfo Status { get; } = new StatusInfo();

        private static string BundleRoot
        {
            get { return Path.Combine(Application.dataPath, "AssetBundles"); }
        }

        /// <summary>
        /// Reads the cache list, dropping it when an app older than ClearCacheVersionLimit wrote it.
        /// </summary>
        private void Start()
        {
            _cachedBundles = PlayerPrefs.GetString(CachePref).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            var cacheVersion = PlayerPrefs.GetString(CacheVersionPref, Application.version);
            if (new Version(cacheVersion) < new Version(_settings.ClearCacheVersionLimit))
            {
                _cachedBundles.Clear();
                SaveCache();
            }

            Status.DownloaderHash = GetContentHash();
            _backgroundBundles = Directory.GetDirectories(BundleRoot).Select(Path.GetFileName).Where(_requirementController.IsRequirementMet).Except(_cachedBundles).ToList();
            _isReady = true;
        }

        /// <summary>Caches the first queued bundle, else in the background the next one whose requirement holds; the queue stops once it is empty.</summary>
        private void Update()
        {
            if (_downloadQueue.Count == 0)
            {
                if (_backgroundBundles.Count == 0)
                    return;
                var next = _backgroundBundles[0];
                _backgroundBundles.RemoveAt(0);
                // A queued download may have cached it meanwhile.
                if (!IsCached(next))
                {
                    _cachedBundles.Add(next);
                    SaveCache();
                }
                return;
            }

            _cachedBundles.Add(_downloadQueue[0]);
            _downloadQueue.RemoveAt(0);
            SaveCache();
            if (_downloadQueue.Count == 0)
                SetQueueRunning(false);
        }

        public bool IsReady()
        {
            return _isReady;
        }

        public bool IsCached(string bundleName)
        {
            return _isReady && _cachedBundles.Contains(bundleName);
        }

        /// <summary>Gives the loaded bundle on a later frame, downloading it first; null when it cannot be had.</summary>
        public void GetAssetBundle(string bundleName, Action<AssetBundle> onLoaded)
        {
            StartCoroutine(GetAssetBundleRoutine(bundleName, onLoaded));
        }

        private IEnumerator GetAssetBundleRoutine(string bundleName, Action<AssetBundle> onLoaded)
        {
            yield return new WaitUntil(IsReady);
            if (!IsCached(bundleName))
                yield return DownloadRoutine(bundleName);

            AssetBundle bundle = null;
            if (IsCached(bundleName) && !_loadedBundles.TryGetValue(bundleName, out bundle))
            {
                bundle = AssetBundle.LoadFromFile(Path.Combine(BundleRoot, bundleName));
                _loadedBundles[bundleName] = bundle;
            }

            onLoaded(bundle);
        }

        /// <summary>Queues the bundle once its requirement holds and the download is confirmed, then waits until it is cached.</summary>
        private IEnumerator DownloadRoutine(string bundleName)
        {
            if (!_downloadQueue.Contains(bundleName))
            {
                if (!_requirementController.IsRequirementMet(bundleName))
                    yield break;

                bool? isConfirmed = null;
                _downloadConfirmFactory.Create(new DownloadInfo(bundleName)).Confirm(answer => isConfirmed = answer);
                yield return new WaitUntil(() => isConfirmed.HasValue);
                if (!isConfirmed.Value || IsCached(bundleName))
                    yield break;

                if (!_downloadQueue.Contains(bundleName))
                {
                    _downloadQueue.Add(bundleName);
                    if (_downloadQueue.Count == 1)
                        SetQueueRunning(true);
                }
            }

            yield return new WaitWhile(() => _downloadQueue.Contains(bundleName));
        }

        private void SetQueueRunning(bool isRunning)
        {
            Status.IsDownloadQueueRunning = isRunning;
            _signalBus.Fire(Status);
        }

        private void SaveCache()
        {
            PlayerPrefs.SetString(CachePref, string.Join(",", _cachedBundles));
            PlayerPrefs.SetString(CacheVersionPref, Application.version);
            PlayerPrefs.Save();
        }

        /// <summary>MD5 of the bundle files' names and sizes, as hex.</summary>
        private static string GetContentHash()
        {
            var listing = new StringBuilder();
            if (Directory.Exists(BundleRoot))
            {
                foreach (var file in Directory.GetFiles(BundleRoot, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    listing.Append(Path.GetRelativePath(BundleRoot, file)).Append(':').Append(new FileInfo(file).Length).Append('\n');
            }

            using (var md5 = MD5.Create())
                return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(listing.ToString()))).ToLowerInvariant();
        }
    }
}
