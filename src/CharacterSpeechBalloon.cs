/*
 * Shows one localized line in a character's speech balloon for a set duration and completes when
 * the balloon is done. The text comes from a translation key, with PlayerName and PetName filled
 * in from the common data. The instant path completes without showing any text, and Skip resets
 * the character before completing.
 */
using FluxCore.DataGenerator;
using UnityEngine;
using com.calnero.localization;
using Zenject;

public class CharacterSpeechBalloon : CutsceneCommand {
	[Inject] private CharacterManager characterManager;
	[Inject] private DataManager _dataManager;
	[Inject] private LocalizationManager _localizationManager;
	
	private string _characterName;
	private string _translationKey;
	private float _duration;
	
	public override void Execute() {
		Character character = characterManager.CreateOrGetCharacter(_characterName, null);
		FluxCommonData fluxCommonData = _dataManager.GetData<FluxCommonData>("Common");
		string speech = _localizationManager.GetLocalizedString(_translationKey, "PlayerName", fluxCommonData.Name, "PetName", fluxCommonData.PetName);
		character.SpeechBalloon.Show(speech, _duration, () => { Complete(); });
	}

	public override void ExecuteInstant() {
		Complete();
	}

	public override void Skip() {
		Character character = characterManager.CreateOrGetCharacter(_characterName, null);
		character.Reset(true); 
		Complete();
	}

	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
		_translationKey = commandData.GetParam("TranslationKey");
		_duration = commandData.GetFloatParam("Duration");
	}
}
