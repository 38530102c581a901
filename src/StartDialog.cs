/*
 * Starts a dialog and keeps the cutscene on this command until a DialogSignal reports that the
 * dialog has ended. A phone-call dialog waits a fixed delay before starting. Otherwise the
 * speakers are gathered, the command waits until none of them is moving, and the speakers are
 * turned before the dialog begins. Skip switches the cutscene into Skip mode, which ends the
 * movement wait and fast-forwards the phone delay, rather than completing directly.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RSG;
using Zenject;

public class StartDialog : CutsceneCommand, INotSkipableCommand
{
    #region DI

    [Inject] private DialogManager _dialogManager;
    [Inject] private CharacterManager _characterManager;
    [Inject] private CharacterInfoManager _characterInfoManager;
    [Inject] private HudController _hudController;
    [Inject] private SignalBus _signalBus;

    #endregion

    #region Dialog Specific Params

    private Dialog _dialog;

    #endregion

    #region RunTime Variables

    private Sequence _callSequence;
    private List<Character> _characterControlList;

    #endregion

    public override void Execute()
    {
        // Subscribing before anything starts means the end signal cannot be missed; Complete
        // removes the subscription.
        _signalBus.Subscribe<DialogSignal>(OnDialog);
        if (_dialog.speechs[0].IsPhoneActive)
        {
            var meg = _characterManager.CreateOrGetCharacter("Meg").GetComponent<CharacterPhoneCallOnDialog>();
            meg.SetPhoneState(true);
            _callSequence = DOTween.Sequence().AppendInterval(3.33f).OnComplete(() =>
            {
                _dialogManager.StartDialog(_dialog);
            });
        }
        else
        {
            _characterControlList = GetCharacterList();
            WaitUntilStop().Done(() =>
            {
                if (_characterControlList.Count == 1)
                {
                    if (!_characterControlList[0].GetComponent<CharacterAI>().IsSitting())
                    {
                        var rotation = new UnityEngine.Vector3(0f, 135f);
                        // A single standing speaker is turned to a fixed 135-degree yaw before the
                        // dialog starts; a seated one is left as is.
                        _characterControlList[0].RotateTo(rotation, () => { _dialogManager.StartDialog(_dialog); });
                    }
                    else
                    {
                        _dialogManager.StartDialog(_dialog);
                    }
                }
                else
                {
                    var middlePosition = new UnityEngine.Vector3();

                    for (int i = 0; i < _characterControlList.Count; i++)
                    {
                        middlePosition += _characterControlList[i].transform.position;
                    }

                    // The middle point is the average of the positions: speakers at (0,0,0) and
                    // (4,0,2) look at (2,0,1). Seated speakers keep their facing.
                    middlePosition /= _characterControlList.Count;

                    for (int i = 0; i < _characterControlList.Count; i++)
                    {
                        var characterAi = _characterControlList[i].GetComponent<CharacterAI>();
                        if (characterAi.IsSitting())
                        {
                            continue;
                        }

                        _characterControlList[i].LookAt(middlePosition);
                    }

                    _dialogManager.StartDialog(_dialog);
                }
            });
        }
    }

    private IPromise WaitUntilStop()
    {
        // Resolves once every gathered speaker has stopped moving, or as soon as the cutscene is
        // in Skip mode.
        return _hudController.Hud.PromiseTimer.WaitUntil(timeData =>
            _characterControlList.All(characterControl => !characterControl.IsMoving)
            || cutscene.ExecutionMode == ExecutionMode.Skip);
    }

    private List<Character> GetCharacterList()
    {
        var processedSpeakerIdList = new List<string>();
        var characterList = new List<Character>();
        foreach (var speech in _dialog.speechs)
        {
            for (var i = 0; i < speech.speakersList.Count; i++)
            {
                var speakerId = speech.speakersList[i].speakerId;
                // Each speaker id is resolved once, in order of first appearance across all
                // speeches, and its character is created if needed.
                if (processedSpeakerIdList.Contains(speakerId)) continue;

                processedSpeakerIdList.Add(speakerId);
                var templateName = _characterInfoManager.GetCharacterById(speakerId).TemplateName;
                var characterControl = _characterManager.CreateOrGetCharacter(templateName);
                characterList.Add(characterControl);
            }
        }

        return characterList;
    }

    public override void Complete()
    {
        // TryUnsubscribe tolerates the case where Execute never subscribed, as in ExecuteInstant.
        _signalBus.TryUnsubscribe<DialogSignal>(OnDialog);
        base.Complete();
    }

    private void OnDialog(DialogSignal dialogSignal)
    {
        // Only the end-of-dialog signal completes the command; start signals are ignored.
        if (!dialogSignal.IsStarted) Complete();
    }

    public override void ExecuteInstant()
    {
        Complete();
    }

    public override void Skip()
    {
        cutscene.ExecutionMode = ExecutionMode.Skip;

        // Completing the delay tween early still runs its OnComplete, so the dialog starts without
        // waiting.
        if (_callSequence != null && _callSequence.IsPlaying())
        {
            _callSequence.Complete();
        }
    }

    public override void ProcessCommandData()
    {
        string dialogId = commandData.GetParam("DialogId");
        _dialog = _dialogManager.Dialogs.GetDialogById(dialogId);
    }
}
