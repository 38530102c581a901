using System.Collections;
using UnityEngine;
using Zenject;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// Writes the changed save data every SyncPeriod seconds, and when the game is paused, quits
    /// or goes away, so progress is not lost.
    /// </summary>
    public class DataSyncChecker : MonoBehaviour
    {
        private const float SyncPeriod = 1f;

        [Inject] private DataManager _dataManager;

        private IEnumerator Start()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(SyncPeriod);
                if (_dataManager.IsReady())
                    _dataManager.Flush();
            }
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused && _dataManager.IsReady())
                _dataManager.Flush();
        }

        private void OnApplicationQuit()
        {
            if (_dataManager.IsReady())
                _dataManager.Flush();
        }

        private void OnDestroy()
        {
            if (_dataManager.IsReady())
                _dataManager.Flush();
        }
    }
}
