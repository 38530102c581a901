/*
 * Fires a SkinSelectionSignal on entering (true) or leaving (false) skin selection, each carrying
 * whether a cutscene is running at that moment.
 */
using Zenject;

/// <summary>
/// Announces entering and leaving skin selection.
/// </summary>
public class SkinSelectionHelper
{
    [Inject] private SignalBus _signalBus;
    [Inject] private CutsceneManager _cutsceneManager;

    public void EnterSelection()
    {
        _signalBus.Fire(new SkinSelectionSignal(true, _cutsceneManager.IsAnyCutsceneRunning()));
    }

    public void ExitSelection()
    {
        _signalBus.Fire(new SkinSelectionSignal(false, _cutsceneManager.IsAnyCutsceneRunning()));
    }
}
