/*
 * Shows the player name entry popup and completes on the first NameEnterSignal, unsubscribing
 * before it does so. The instant path completes without asking for a name.
 */
using Zenject;

public class PlayerNameEnter : CutsceneCommand, INotSkipableCommand
{
	[Inject] private SignalBus _signalBus;
	[Inject] private PopupManager _popupManager;
	
	public override void Execute() {
		_popupManager.Show<NameEnterPopup>(new NameEnterPopupData(true));
		_signalBus.Subscribe<NameEnterSignal>(OnNameEnterCompleted);
	}

	public override void ExecuteInstant() {
		Complete();
	}
	
	private void OnNameEnterCompleted(NameEnterSignal nameEnterSignal) {
		_signalBus.Unsubscribe<NameEnterSignal>(OnNameEnterCompleted);
		Complete();
	}
}
