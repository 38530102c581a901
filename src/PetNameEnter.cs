/*
 * Shows the pet name entry popup and waits for a PetNameEnterSignal before completing. The handler
 * unsubscribes itself first, so later signals do not complete it again. The instant path completes
 * without the popup.
 */
using Zenject;

public class PetNameEnter : CutsceneCommand, INotSkipableCommand
{
	[Inject] private SignalBus _signalBus;
	[Inject] private PopupManager _popupManager;
	
	public override void Execute() {
		_popupManager.Show<PetNameEnterPopup>(new PetNameEnterPopupData(true));
		_signalBus.Subscribe<PetNameEnterSignal>(OnNameEnterCompleted);
	}

	public override void ExecuteInstant() {
		Complete();
	}
	
	private void OnNameEnterCompleted(PetNameEnterSignal petNameEnterSignal) {
		_signalBus.Unsubscribe<PetNameEnterSignal>(OnNameEnterCompleted);
		Complete();
	}
}
