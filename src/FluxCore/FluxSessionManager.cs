using System;
using System.Collections;
using GameServer;
using UnityEngine;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// Keeps a play session open on the server while the game is in front: opened once the Flux
    /// client is signed in, closed while the game is paused or quits, and moved to the new player
    /// when the player changes. An id conflict closes it. While open it is checked every
    /// CheckPeriod seconds; when a newer session of the same player (on another device) has
    /// replaced it, OnSessionReplaced is raised once.
    /// </summary>
    public class FluxSessionManager : MonoBehaviour, IInitializable, IDisposable
    {
        private const float CheckPeriod = 1f;

        [Inject] private FluxManager _fluxManager;
        [Inject] private SignalBus _signalBus;

        private string _appUid;
        private string _sessionId;

        public event Action OnSessionReplaced;

        public void Initialize()
        {
            _signalBus.Subscribe<PlayerChangedSignal>(OnPlayerChanged);
            _signalBus.Subscribe<AppUserIdConflictSignal>(OnAppUserIdConflict);
        }

        private IEnumerator Start()
        {
            yield return new WaitUntil(_fluxManager.IsReady);
            if (_fluxManager.IsOnline)
                Open(_fluxManager.GetFluxAppUID());
            while (true)
            {
                yield return new WaitForSecondsRealtime(CheckPeriod);
                if (_sessionId != null && !MamutServer.IsSessionActive(_appUid, _sessionId))
                {
                    _sessionId = null;
                    OnSessionReplaced?.Invoke();
                }
            }
        }

        private void Open(string appUid)
        {
            Close();
            _appUid = appUid;
            _sessionId = MamutServer.StartSession(appUid);
        }

        private void Close()
        {
            if (_sessionId == null)
                return;
            MamutServer.EndSession(_appUid, _sessionId);
            _sessionId = null;
        }

        private void OnPlayerChanged(PlayerChangedSignal signal)
        {
            Open(signal.AppUid);
        }

        private void OnAppUserIdConflict()
        {
            Close();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
                Close();
            else if (_fluxManager.IsOnline)
                Open(_fluxManager.GetFluxAppUID());
        }

        private void OnApplicationQuit()
        {
            Close();
        }

        public void Dispose()
        {
            _signalBus.TryUnsubscribe<PlayerChangedSignal>(OnPlayerChanged);
            _signalBus.TryUnsubscribe<AppUserIdConflictSignal>(OnAppUserIdConflict);
            Close();
        }
    }
}
