/*
 * Walks a character to a locator using a custom animation state and speed, and finishes when the
 * move callback fires. Instant mode and skip move the character straight onto the locator's
 * position instead.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CharacterCustomWalkTo : CutsceneCommand
{
    [Inject]
    LocatorLoader _locatorLoader;
    [Inject]
    CharacterManager _characterManager;

    string _characterName;
    
    string _stateName;
    float _speed;
    
    MapLocator _locator;

    public override void Execute()
    {
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        // The callback's arrived flag is ignored, so the command completes whether or not the
        // character reached the locator.
        c.MoveToCustomAnimation(_locator.transform.position,_stateName,_speed, (character, arrived) =>
        {
            Complete();
        });
    }
    
    public override void ExecuteInstant()
    {
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        // Only the position is set here, and the character keeps its current facing.
        c.SetPosition(_locator.transform.position);
        Complete();
    }
    
    public override void Skip()
    {
        // The reset runs before the instant placement, so the interrupted walk does not carry on
        // after the character has been teleported.
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        c.Reset();
        ExecuteInstant();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        _stateName = commandData.GetParam("StateName");
        _speed = commandData.GetFloatParam("Speed");
        // The area id is parsed with int.Parse, so a missing or non-numeric value throws during
        // processing.
        int locatorAreaId = int.Parse(commandData.GetParam("LocatorAreaId"));
        string locatorName = commandData.GetParam("LocatorName");
        _locator = _locatorLoader.GetLocator(locatorAreaId, locatorName);
    }
    
    public override void ExecutePromo()
    {
        Execute();
    }
}
