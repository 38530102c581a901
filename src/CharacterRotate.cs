/*
 * Turns a character to an absolute Y angle from the command data and finishes when RotateTo calls
 * back. Instant mode and skip set the angle directly on the transform.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CharacterRotate : CutsceneCommand
{
    [Inject]
    CharacterManager _characterManager;

    public string _characterName;
    public float _rotation;

    public override void Execute()
    {   
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        // The rotation is absolute, so running the command again with the same angle leaves the
        // facing unchanged.
        c.RotateTo(new Vector3(0, _rotation, 0), () =>
        {
            Complete();
        });
    }
    
    public override void ExecuteInstant()
    {   
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        // The same absolute angle that RotateTo turns to.
        c.transform.eulerAngles = new Vector3(0, _rotation, 0);
        Complete();
    }
    
    public override void Skip()
    {
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        // The reset runs before the snap, so the rotation in progress does not carry on after the
        // skip.
        c.Reset();
        ExecuteInstant();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        _rotation = commandData.GetFloatParam("Rotation");
    }
    
    public override void ExecutePromo()
    {
        Execute();
    }
}
