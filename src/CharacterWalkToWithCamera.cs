/*
 * Walks a character to a map locator while the isometric camera follows it. Follow mode starts
 * before the move and stops in the arrival callback, just before Complete. The instant path resets
 * the character, places it on the target and moves the camera there with a zero-duration tween
 * whose completion calls Complete. Skip stops follow mode before that.
 */
using DG.Tweening;
using com.calnero.puzzlecafe;
using Zenject;

public class CharacterWalkToWithCamera : CutsceneCommand {
	[Inject] private LocatorLoader _locatorLoader;
	[Inject] private CharacterManager _characterManager;
	[Inject] private IsometricCameraController _isometricCameraController;
	
	private string _characterName;
	private MapLocator _target;

	public override void Execute() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		
		CharacterAI ai = character.GetComponent<CharacterAI>();
		if (ai.IsSitting()) {
			ai.Stand();
		}
		
		_isometricCameraController.StartFallowMode(character.transform);
		
		character.MoveTo(_target.transform, (a, b) => {
			_isometricCameraController.StoptFallowMode();
			Complete(); 
		});
	}

	public override void ExecuteInstant() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		character.Reset(true);
		character.SetPosition(_target.transform.position);
		_isometricCameraController.MoveTo(_target.transform.position, 0f).OnComplete(Complete);
	}
	
	public override void Skip() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		_isometricCameraController.StoptFallowMode();
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
		int locatorArea = int.Parse(commandData.GetParam("LocatorAreaId"));
		string locatorName = commandData.GetParam("LocatorName");
		_target = _locatorLoader.GetLocator(locatorArea, locatorName);
	}

	public override void ExecutePromo() {
		Execute();
	}

	public override void ExecuteMapPromo() {
		// Only the camera moves here, not the character. SetSpeedBased makes DOTween treat 3 as a
		// speed in units per second rather than a duration, so a longer distance takes longer.
		_isometricCameraController.MoveTo(_target.transform.position, 3f).SetSpeedBased().OnComplete(() => {
			Complete();
		});
	}
}
