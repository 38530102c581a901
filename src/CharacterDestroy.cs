/*
 * Removes a named character through CharacterManager and completes at once in every mode,
 * including the startup replay.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CharacterDestroy : CutsceneCommand, IExecuteOnStartup
{
    [Inject]
    CharacterManager _characterManager;

    string _characterName;

    public override void Execute()
    {
        ExecuteInstant();
    }
    
    public override void ExecuteInstant()
    {
        _characterManager.DestroyCharacter(_characterName);
        Complete();
    }
    
    public void ExecuteStartup()
    {
        ExecuteInstant();
    }

    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
    }
    
    public override void ExecutePromo()
    {
        Execute();
    }
}
