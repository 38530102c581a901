/*
 * Walks a character to a map locator found by area id and locator name. ProcessCommandData
 * resolves that locator once, and the other methods need it to have run. Execute first stands a
 * seated character up, then completes when the move callback fires. ExecuteInstant and Skip
 * instead reset the character and set its position on the locator directly.
 */
using UnityEngine;
using com.calnero.puzzlecafe;
using Zenject;

public class CharacterWalkTo : CutsceneCommand {
	[Inject] private LocatorLoader _locatorLoader;
	[Inject] private CharacterManager _characterManager;
	
	private string _characterName;
	private MapLocator _locator;
	
	public override void Execute() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		
		CharacterAI ai = character.GetComponent<CharacterAI>();
		if (ai.IsSitting()) {
			ai.Stand();
		}

		character.MoveTo(_locator.transform, (a, b) => { Complete(); });
	}

	public override void ExecuteInstant() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		character.Reset(true);
		character.SetPosition(_locator.transform.position);
		Complete();
	}

	public override void Skip() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
		// int.Parse throws on a LocatorAreaId that is not a plain integer string.
		int locatorArea = int.Parse(commandData.GetParam("LocatorAreaId"));
		string locatorName = commandData.GetParam("LocatorName");
		_locator = _locatorLoader.GetLocator(locatorArea, locatorName);
	}

	public override void ExecutePromo() {
		Execute();
	}
}
