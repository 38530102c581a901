/*
 * Plays the collect-earnings animation on the popup canvas and hands out the rewards during it.
 */
using com.calnero.sounds;
using UnityEngine;
using Zenject;

public class CollectEarning : CutsceneCommand, INotSkipableCommand
{
	[Inject] private SignalBus _signalBus;
	[Inject] private PopupManager _popupManager;
	[Inject] private SoundManager _soundManager;
	
	public override void Execute() {
		// While the animation runs, the HUD shows only its top part with no interaction; the end
		// callback fires the matching signals to restore it.
		_signalBus.Fire(HudDisplaySignal.CreateShowAll("Cutscene"));
		_signalBus.Fire(new HudDisplaySignal("CollectEarnings") {ShowAll = false, ShowTop = true, NoInteraction = true});
		
		CollectEarningTween collectEarningTween = Resources.Load<CollectEarningTween>("Prefabs/Tween/CollectEarningTween");
		collectEarningTween = Object.Instantiate(collectEarningTween, _popupManager.DefaultCanvas);
		
		_soundManager.PlaySound("14", false);
		// The first callback gives the rewards. The second destroys the tween object, restores the
		// HUD and completes.
		collectEarningTween.Tween(() => AfterCutsceneRewardGiver.Instance.GiveRewards(),() =>{
			Object.Destroy(collectEarningTween.gameObject);
			_signalBus.Fire(HudDisplaySignal.CreateHideAll("Cutscene"));
			_signalBus.Fire(new HudDisplaySignal("CollectEarnings") {ShowAll = true, NoInteraction = false});
			Complete();
		});
	}

	/// <summary>
	/// The instant path plays the full animation as well, so rewards are handed out through the
	/// tween on every path.
	/// </summary>
	public override void ExecuteInstant() {
		Execute();
	}
}
