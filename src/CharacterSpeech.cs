/*
 * Plays a named group of speech bubbles one after another, each in the balloon of the character
 * who speaks it. ProcessCommandData looks the group up by its BubbleName param. Execute fetches
 * the common data that fills in the player and pet names. SpeechBalloon then walks the list with
 * _index, moving on from each balloon's completion callback.
 */
using FluxCore.DataGenerator;
using System.Collections.Generic;
using UnityEngine;
using com.calnero.localization;
using Zenject;

public class CharacterSpeech : CutsceneCommand {
	[Inject] private SpeechManager _speechManager;
	[Inject] private CharacterManager _characterManager;
	[Inject] private CharacterInfoManager _characterInfoManager;
	[Inject] private CutsceneManager _cutsceneManager;
	[Inject] private DataManager _dataManager;
	[Inject] private LocalizationManager _localizationManager;
	
	private string _bubbleName;
	private List<SpeechBubbleData> _speechBubbles;
	private int _index;
	private FluxCommonData _fluxCommonData;
	private bool _skiped = false;
	
	public override void Execute() {
		_fluxCommonData = _dataManager.GetData<FluxCommonData>("Common");
		SpeechBalloon();
	}

	/// <summary>
	/// Completes at once and leaves the remaining bubbles unshown.
	/// </summary>
	public override void Skip() {
		_skiped = true;
		Complete();
	}

	/// <summary>
	/// Shows the bubble at _index and calls itself again when that balloon finishes. With three
	/// bubbles it shows 0, 1 and 2 and then completes at index 3, and an empty list completes at
	/// once. While the cutscene is paused it returns without showing anything or completing.
	/// </summary>
	private void SpeechBalloon() {
		if (cutscene.CurrentState == Cutscene.State.Paused) return;
		if (_index < _speechBubbles.Count) {
			Character character = _characterManager.CreateOrGetCharacter(_characterInfoManager.GetCharacterById(_speechBubbles[_index].SpeakerId).TemplateName);
			string speech = _localizationManager.GetLocalizedString(_speechBubbles[_index].Text,"PlayerName", _fluxCommonData.Name, "PetName", _fluxCommonData.PetName);
			character.SpeechBalloon.Show(speech, _speechBubbles[_index].Duration, () => {
				this._index++;
				SpeechBalloon();});
		}
		else {
			Complete();
		}
	}

	public override void ProcessCommandData() {
		_bubbleName = commandData.GetParam("BubbleName");
		_speechBubbles = _speechManager.FindGroup(_bubbleName).SpeechBubbleData;
	}
}
