/*
 * Holds the conflict resolver's "Cutscene" lock for as long as a cutscene runs: it locks on a
 * start signal and unlocks on an end signal. It subscribes in Initialize. Dispose unsubscribes and
 * tolerates a subscription that is already gone.
 */
using System;
using Zenject;

public class OfflineConflictCutsceneListener : IInitializable, IDisposable
{
    [Inject] private SignalBus _signalBus;
    [Inject] private OfflineConflictResolver _offlineConflictResolver;

    public void Initialize()
    {
        _signalBus.Subscribe<CutsceneSignal>(OnCutsceneSignal);
    }

    public void Dispose()
    {
        _signalBus.TryUnsubscribe<CutsceneSignal>(OnCutsceneSignal);
    }

    private void OnCutsceneSignal(CutsceneSignal data)
    {
        if (data.IsStarted)
        {
            _offlineConflictResolver.Lock("Cutscene");
        }
        else
        {
            _offlineConflictResolver.Unlock("Cutscene");
        }
    }
}
