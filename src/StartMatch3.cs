/*
 * Clears queued popups, loads the match-3 scene, hides the whole HUD under this command's name and
 * completes at once; every execution mode runs these same steps.
 */
using Zenject;

public class StartMatch3 : CutsceneCommand
{
    [Inject] private LoadingManager _loadingManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private PopupManager _popupManager;

    public override void Execute()
    {
        
        _popupManager.ClearQueue();
        _loadingManager.LoadMatch3Scene();
        _signalBus.Fire(HudDisplaySignal.CreateHideAll(nameof(StartMatch3)));
        Complete();
    }

    public override void ExecuteInstant()
    {
        Execute();
    }

    public override void ExecutePromo()
    {
        Execute();
    }

    public override void ExecuteMapPromo()
    {
        Execute();
    }
}
