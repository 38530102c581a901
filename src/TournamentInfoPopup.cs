/*
 * An info popup that hides itself when a TournamentFinishedSignal arrives or its close button is
 * clicked. The subscription made in Start is removed in OnClose before the base close logic runs.
 */
using Zenject;

public class TournamentInfoPopup : BasePopup
{
    [Inject] private TournamentManager _tournamentManager;
    [Inject] private SignalBus _signalBus;
    
    protected void Start()
    {
        _signalBus.Subscribe<TournamentFinishedSignal>(OnTournamentFinish);
    }

    public void OnTournamentFinish(TournamentFinishedSignal signal)
    {
        PopupManager.Hide<TournamentInfoPopup>();
    }

    public override void OnClose()
    {
        _signalBus.TryUnsubscribe<TournamentFinishedSignal>(OnTournamentFinish);
        base.OnClose();
    }
    
    public void OnCloseButtonClick()
    {
        PopupManager.Hide<TournamentInfoPopup>();
    }
}
