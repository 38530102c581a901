using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Brings the save up to the installed version. Once the server settings and the data are
    /// ready, an app older than the server's minimum version is sent to update instead. Otherwise
    /// each patch newer than the save's version runs once, oldest first, and the save's version
    /// moves on with each patch that succeeds; a failed patch stops the update (it is tried again
    /// on the next start) and the failure is shown.
    /// </summary>
    public class VersionUpdater : MonoBehaviour
    {
        private const string CommonKey = "Common";

        [Inject] private IVersionUpdaterSettings _settings;
        [Inject] private DataManager _dataManager;

        /// <summary>Whether the save has been brought up to the installed version.</summary>
        public bool IsUpdated { get; private set; }

        private IEnumerator Start()
        {
            // It runs in the PreLoader, where the game waits for it, so a popup it shows stays up.
            yield return new WaitUntil(() => SceneManager.GetActiveScene().name == LoadingManager.PreLoaderScene
                && _settings.IsReady() && _dataManager.IsReady());

            var constraints = _settings.GetVersionConstraints();
            if (constraints != null && _settings.InstalledVersion < new Version(constraints.MinimumVersion))
            {
                _settings.OnForceUpdate();
                yield break;
            }

            var saveVersion = new Version(GetData<FluxCommonData>(CommonKey).Version);
            foreach (var patch in _settings.VersionPatches.Where(p => p.PatchVersion > saveVersion).OrderBy(p => p.PatchVersion))
            {
                var isSuccess = false;
                yield return patch.UpdateRoutine(() => isSuccess = true);
                if (!isSuccess)
                {
                    _settings.OnUpdateFail();
                    yield break;
                }

                SetSaveVersion(patch.PatchVersion);
            }

            if (saveVersion < _settings.InstalledVersion)
                SetSaveVersion(_settings.InstalledVersion);
            IsUpdated = true;
        }

        private void SetSaveVersion(Version version)
        {
            var common = GetData<FluxCommonData>(CommonKey);
            common.Version = version.ToString();
            SyncData(CommonKey, common);
        }

        public T GetData<T>(string key) where T : SerializableData, new()
        {
            return _dataManager.GetData<T>(key);
        }

        /// <summary>Keeps the section and writes it at once.</summary>
        public void SyncData(string key, SerializableData data)
        {
            _dataManager.SetData(key, data, true);
        }
    }
}
