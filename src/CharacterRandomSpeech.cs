/*
 * Shows a chain of speech bubbles from one group picked at random, one bubble at a time. Each
 * bubble's close callback moves to the next. The command completes after the last bubble, or at
 * once if the group is empty. There is no promo override, so promo modes use the base delayed
 * completion and show no bubbles.
 */
using DG.Tweening;
using System.Linq;
using com.calnero.localization;
using FluxCore.DataGenerator;
using Zenject;
using UnityEngine;
using System.Collections.Generic;

public class CharacterRandomSpeech : CutsceneCommand
{
    [Inject]
    SpeechManager _speechManager;
    [Inject]
    CharacterManager _characterManager;
    [Inject]
    CharacterInfoManager _characterInfoManager;
    [Inject]
    CutsceneManager _cutsceneManager;
    [Inject]
    DataManager _dataManager;
    [Inject]
    LocalizationManager _localizationManager;

    private string _bubbleName;
    private List<SpeechBubbleData> _speechBubbles;
    private int _index;
    FluxCommonData _fluxCommonData;
    private bool _skiped;

    public override void Execute()
    {
        // The Common data is loaded before the first bubble because every bubble's text
        // substitution reads the names stored in it.
        _fluxCommonData = _dataManager.GetData<FluxCommonData>("Common");
        SpeechBalloon();
    }
    
    /// <summary>
    /// Completes at once; a bubble still showing may call back later, but shows no further
    /// bubble.
    /// </summary>
    public override void Skip()
    {
        _skiped = true;
        Complete();
    }

    void SpeechBalloon()
    {
        // Paused or skipped scenes stop the chain here, and nothing shown here resumes it.
        if(cutscene.CurrentState == Cutscene.State.Paused || _skiped)
        {
            return;
        }
        if (_index < _speechBubbles.Count)
        {
            // The bubble's speaker id is mapped to a character template name, and that character
            // is created if it is not already present.
            var character = _characterManager.CreateOrGetCharacter(_characterInfoManager.GetCharacterById(_speechBubbles[_index].SpeakerId).TemplateName);

            // The array alternates placeholder names and values, so the PlayerName and PetName
            // placeholders take their values from the Common data.
            var text = _localizationManager.GetLocalizedString(_speechBubbles[_index].Text,new []{ "PlayerName",_fluxCommonData.Name,"PetName", _fluxCommonData.PetName } );
            character.SpeechBalloon.Show(text, _speechBubbles[_index].Duration, () =>
            {
                // Advancing the index and recursing from the close callback means each bubble
                // waits for the previous one's duration to end.
                _index++;
                SpeechBalloon();
            } );
        }
        else
        {
            Complete();
        }
    }
    
    

    public override void ProcessCommandData()
    {
        // The group is chosen once, during processing. For example, "A, B" splits into "A" and "
        // B", and the chosen entry is trimmed before the lookup.
        var bubbleNames = commandData.GetParam("BubbleNames").Trim().Split(',');
        _bubbleName = bubbleNames.GetRandomElement().Trim();
        SpeechBubble bubble = _speechManager.FindGroup(_bubbleName);
        _speechBubbles = bubble.SpeechBubbleData;
    }
}
