using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// In the main scene, shows the results of a tournament the player joined once it has
    /// finished: at once when the scene opens, or when the finish comes while playing.
    /// </summary>
    public class TournamentSignalListener : MonoBehaviour, IInitializable, IDisposable
    {
        [Inject] private TournamentManager _tournamentManager;
        [Inject] private PopupManager _popupManager;
        [Inject] private SignalBus _signalBus;

        public void Initialize()
        {
            _signalBus.Subscribe<TournamentFinishedSignal>(ShowResults);
            _tournamentManager.WaitForActivation(ShowResults);
        }

        public void Dispose()
        {
            _signalBus.TryUnsubscribe<TournamentFinishedSignal>(ShowResults);
        }

        private void ShowResults()
        {
            if (_tournamentManager.HasUnseenResults())
                _popupManager.Queue<TournamentDetailLoadPopup>(new PopupData(null, new List<object> { false }));
        }
    }
}
