using System;
using System.Collections;
using FluxCore.Adaptors;
using GameServer;
using UnityEngine;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// The client of the game's server. On start it signs the device in with the player id saved
    /// on it (or gets a new one), takes the server's time, and is then ready. Without a network it
    /// is ready offline with the saved id when offline mode is enabled, and otherwise waits for the
    /// network.
    /// </summary>
    public class FluxManager : SingletonComponent<FluxManager>, IManager
    {
        private const string PrefAppUserId = "FluxAppUserID";
        private const string PrefDeviceId = "DeviceUniqueIdentifier";

        [Inject(Id = "Enable Offline")] private bool _enableOffline;
        [Inject] public DevelopmentPlatform developmentPlatform;
        [Inject] private ConnectionManager _connectionManager;
        [Inject] private SignalBus _signalBus;

        public FluxClient client = new FluxClient();

        /// <summary>Raised with the server's player id when it differs from the one saved on the device.</summary>
        public event Action<string> OnFluxAppuidConflict;

        private bool _isReady;
        private string _testGroup = string.Empty;

        /// <summary>Whether the client is signed in to the server.</summary>
        public bool IsOnline { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            Timestamp.Sync(DateTime.UtcNow);
        }

        private IEnumerator Start()
        {
            while (!_connectionManager.HasNetworkConnection() && !_enableOffline)
                yield return null;

            if (_connectionManager.HasNetworkConnection())
                SignIn();
            else
                client.appuid = GetLocalAPPUID();
            _isReady = true;
        }

        private void SignIn()
        {
            var localId = GetLocalAPPUID();
            var onlineId = MamutServer.Login(localId, GetUserDeviceID());
            Timestamp.Sync(MamutServer.Now);
            client.appuid = onlineId;
            _testGroup = MamutServer.GetTestGroup(onlineId);
            IsOnline = true;

            if (string.IsNullOrEmpty(localId))
            {
                PlayerPrefs.SetString(PrefAppUserId, onlineId);
                _signalBus.Fire(new PlayerChangedSignal { AppUid = onlineId });
            }
            else if (localId != onlineId)
            {
                _signalBus.Fire(new AppUserIdConflictSignal { OnlineAppUid = onlineId, LocalAppUid = localId });
                OnFluxAppuidConflict?.Invoke(onlineId);
            }
        }

        public bool IsReady()
        {
            return _isReady;
        }

        public string GetFluxAppUID()
        {
            return client.appuid;
        }

        public bool HasLocalAPPUID()
        {
            return PlayerPrefs.HasKey(PrefAppUserId);
        }

        public string GetLocalAPPUID()
        {
            return PlayerPrefs.GetString(PrefAppUserId);
        }

        /// <summary>This device's id, made once and kept in PlayerPrefs.</summary>
        public static string GetUserDeviceID()
        {
            if (!PlayerPrefs.HasKey(PrefDeviceId))
                PlayerPrefs.SetString(PrefDeviceId, Guid.NewGuid().ToString("N"));
            return PlayerPrefs.GetString(PrefDeviceId);
        }

        /// <summary>A server setting's JSON; empty offline or when the server has none.</summary>
        public string getSettings(string key)
        {
            return IsOnline ? MamutServer.GetSetting(key) : string.Empty;
        }

        /// <summary>The A/B test group the server put the player in; empty for none.</summary>
        public string getTestGroup()
        {
            return _testGroup;
        }
    }
}
