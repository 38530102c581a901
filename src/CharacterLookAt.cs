/*
 * Turns a character to face a locator. A normal run finishes from the character's LookAt callback,
 * while instant mode and skip snap the transform to face the locator directly.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;

public class CharacterLookAt : CutsceneCommand
{
    [Inject]
    CharacterManager characterManager;
    [Inject]
    LocatorLoader _locatorLoader;

    string _characterName;
    MapLocator _locator;
    public override void Execute()
    {
        
        var c = characterManager.CreateOrGetCharacter(_characterName);

        // This is the character's own LookAt with a completion callback, not Transform.LookAt.
        c.LookAt(_locator.transform.position, () =>
        {
            Complete();
        });
    }
    
    public override void ExecuteInstant()
    {

        var c = characterManager.CreateOrGetCharacter(_characterName);
        
        // Transform.LookAt points the forward axis straight at the locator, so the character also
        // tilts when the two are at different heights.
        c.transform.LookAt(_locator.transform.position);
        Complete();
    }
    
    public override void Skip()
    {
        // The reset runs before snapping, so the turn that was in progress does not carry on after
        // the skip.
        var c = characterManager.CreateOrGetCharacter(_characterName);
        c.Reset();
        ExecuteInstant();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        int locatorAreaId = int.Parse(commandData.GetParam("LocatorAreaId"));
        string locatorName = commandData.GetParam("LocatorName");
        _locator = _locatorLoader.GetLocator(locatorAreaId,locatorName);
    }

    public override void ExecutePromo()
    {
        Execute();
    }
}
