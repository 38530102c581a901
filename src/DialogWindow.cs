/*
 * Plays a dialog in a window that builds its own parts. Awake adds a full-window button and
 * creates the speaker name, line and picture as new child objects, replacing whatever the public
 * fields held. Show stores the dialog and its finish callback and shows the first speech. Each tap
 * advances one speech, and the tap after the last speech destroys the window and calls the
 * callback. Windows are created through the nested Zenject factory.
 */
using System;
using com.calnero.localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Shows a dialog one speech at a time, its line with the name and picture of its first speaker;
/// each tap moves on, and the tap after the last speech closes the window and reports the end.
/// </summary>
public class DialogWindow : MonoBehaviour
{
    [Inject] private SignalBus _signalBus;
    [Inject] private LocalizationManager _localizationManager;
    [Inject] private CharacterInfoManager _characterInfoManager;

    public Button NextButton;
    public TextMeshProUGUI SpeakerName;
    public TextMeshProUGUI Line;
    public Image SpeakerImage;

    private Dialog _dialog;
    private int _index;
    private Action _onFinished;

    private void Awake()
    {
        NextButton = gameObject.AddComponent<Button>();
        NextButton.onClick.AddListener(ShowNextSpeech);
        SpeakerName = Part<TextMeshProUGUI>("SpeakerName");
        Line = Part<TextMeshProUGUI>("Line");
        SpeakerImage = Part<Image>("SpeakerImage");
    }

    /// <summary>
    /// Creates an empty child object named partName, adds the component and parents it without
    /// keeping world position.
    /// </summary>
    private T Part<T>(string partName) where T : Component
    {
        var part = new GameObject(partName).AddComponent<T>();
        part.transform.SetParent(transform, false);
        return part;
    }

    public void Show(Dialog dialog, Action onFinished)
    {
        _dialog = dialog;
        _onFinished = onFinished;
        // The index starts at -1 because ShowNextSpeech increments before reading, so the first
        // speech shown is index 0.
        _index = -1;
        ShowNextSpeech();
    }

    private void ShowNextSpeech()
    {
        _index++;
        // With two speeches, Show displays 0, a tap displays 1, and the next tap reaches 2, which
        // is not below Count, so the window closes. An empty dialog closes at once inside Show.
        if (_index < _dialog.speechs.Count)
        {
            var speech = _dialog.speechs[_index];
            // Only the first speaker of each speech is shown, so an empty speakersList throws
            // here.
            var speaker = speech.speakersList[0];
            Line.text = _localizationManager.GetLocalizedString(speech.text);
            SpeakerName.text = _localizationManager.GetLocalizedString(_characterInfoManager.GetCharacterById(speaker.speakerId).Name);
            SpeakerImage.sprite = _characterInfoManager.GetSpeakerSprite(speaker.spriteName);
            SpeakerImage.material = _characterInfoManager.GetSpeakerSpriteMaterial(speaker.spriteName);
            // SpeechSignal is fired once for each speech that is shown.
            _signalBus.Fire(new SpeechSignal(speech));
            return;
        }

        // Unity delays Destroy to the end of the frame, so the callback still runs while the
        // window exists.
        Destroy(gameObject);
        _onFinished();
    }

    public class Factory : PlaceholderFactory<DialogWindow>
    {
    }
}
