/*
 * Makes a character stand up, but only when its current locator exists and offers a stand locator,
 * and either way it completes at once. Execute and the promo path both go through ExecuteInstant.
 */
using Zenject;

public class CharacterStand : CutsceneCommand
{
	[Inject] private CharacterManager _characterManager;
	
	private string _characterName;

	public override void Execute() {
		ExecuteInstant();
	}
	public override void ExecuteInstant() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		CharacterAI ai = character.GetComponent<CharacterAI>();
		if (ai.GetCurrentLocator() != null && ai.GetCurrentLocator().HasStandLocator()) {
			ai.Stand();
		}
		Complete();
	}
	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
	}

	public override void ExecutePromo() {
		Execute();
	}
}
