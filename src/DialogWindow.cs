using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Shows a dialog one speech at a time; each tap moves on, and the tap after the last speech
/// closes the window and reports the end.
/// </summary>
public class DialogWindow : MonoBehaviour
{
    [Inject] private SignalBus _signalBus;

    public Button NextButton;

    private Dialog _dialog;
    private int _index;
    private Action _onFinished;

    private void Awake()
    {
        NextButton = gameObject.AddComponent<Button>();
        NextButton.onClick.AddListener(ShowNextSpeech);
    }

    public void Show(Dialog dialog, Action onFinished)
    {
        _dialog = dialog;
        _onFinished = onFinished;
        _index = -1;
        ShowNextSpeech();
    }

    private void ShowNextSpeech()
    {
        _index++;
        if (_index < _dialog.speechs.Count)
        {
            _signalBus.Fire(new SpeechSignal(_dialog.speechs[_index]));
            return;
        }

        Destroy(gameObject);
        _onFinished();
    }

    public class Factory : PlaceholderFactory<DialogWindow>
    {
    }
}
