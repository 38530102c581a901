/*
 * Plays a character's wave and completes when it ends. The instant path completes without waving,
 * and Skip resets the character before completing.
 */
using Zenject;

public class CharacterWave : CutsceneCommand
{
	[Inject] private CharacterManager _characterManager;
	
	public string _characterName;

	public override void Execute() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		character.Wave(() => {
			Complete();
		});
	}

	public override void ExecuteInstant() {
		Complete();
	}

	public override void Skip() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		character.Reset(true);
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
	}

	public override void ExecutePromo() {
		Execute();
	}
}
