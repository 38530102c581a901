/*
 * Plays a named action on a character for a duration taken from the command data, and finishes
 * when the action calls back. Instant mode plays nothing.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CharacterPlayAnimation : CutsceneCommand
{
    [Inject]
    CharacterManager characterManager;

    public string _characterName;
    public string _animationName;
    public float _duration;

    public override void Execute()
    {
        // PhoneCallThenSpeak is completed immediately and plays no action.
        if(_animationName == "PhoneCallThenSpeak")
        {
            Complete();
        }
        else
        {
            var c = characterManager.CreateOrGetCharacter(_characterName);
            c.PlayAction(_animationName, _duration, () =>
            {
                Complete();
            });
        }

    }
    
    public override void ExecuteInstant()
    {
        // Instant mode treats the animation as already done and leaves the character untouched.
        Complete();
    }
    
    public override void Skip()
    {
        var c = characterManager.CreateOrGetCharacter(_characterName);
        // The running action is stopped before completing, so it does not keep playing after the
        // cutscene moves on.
        c.StopAction();
        c.Reset(false);
        ExecuteInstant();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        _animationName = commandData.GetParam("AnimationName");
        _duration = commandData.GetFloatParam("Duration");
    }
    
    public override void ExecutePromo()
    {
        Execute();
    }
}
