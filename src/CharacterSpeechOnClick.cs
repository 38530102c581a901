/*
 * Shows a random click-reaction speech group for a character. The group's type must be UserClick
 * and its speaker id must match the character's panel id as a string. If no group matches, it logs
 * an error and still completes, so the cutscene carries on.
 */
using UnityEngine;
using Zenject;

public class CharacterSpeechOnClick : CutsceneCommand, IIdleOnlyCommand {
	[Inject] private SpeechManager _speechManager;
	[Inject] private CharacterManager _characterManager;
	
	private string _characterName;
	
	public override void Execute() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		var bubbleGroup = _speechManager.FindRandomGroup(group => group.Type == SpeechBubbleType.UserClick && group.SpeakerId == character.CharacterPanelId.ToString());
		if (bubbleGroup != null) {
			character.ShowSpeechBubbleGroup(bubbleGroup.SpeechBubbleData, () => {
				Complete();
			});
		}
		else {
			Debug.LogError("No speech bubble found for CharacterSpeechOnClick");
			Complete();
		}
	}

	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
	}
}
