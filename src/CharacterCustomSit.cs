/*
 * Seats a character on the first unreserved locator group of a placed item. The item is found by
 * id through ItemDataManager and AreaLoader. The command is finished by the CharacterAI callback,
 * so a character without a CharacterAI component only logs an error. Normal runs walk to the seat
 * unless the optional Instant flag is set. Instant runs and skips snap straight into the seat with
 * the given state name.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;
using com.calnero.puzzlecafe;

public class CharacterCustomSit : CutsceneCommand
{
    [Inject]
    CharacterManager _characterManager;
    [Inject]
    AreaLoader _areaLoader;
    [Inject]
    ItemDataManager _itemDataManager;

    string _characterName;
    int _itemId;
    bool _instant;

    string _state;

    public override void Execute()
    {
        // Find returns the first active group that is not reserved, or null when all of them are
        // reserved. The search is repeated on each call, so it reflects the reservations at that
        // moment.
        MapLocatorGroupComponent locatorGroup = _areaLoader.GetItem(_itemDataManager.GetItemById(_itemId)).VisualController.GetActiveLocatorGroups().Find(group => !group.IsReserved());
        Character c = _characterManager.CreateOrGetCharacter(_characterName);
        CharacterAI ai;
        if (c.gameObject.TryGetComponent(out ai))
        {
            // The optional Instant flag makes a normal run behave exactly like ExecuteInstant.
            if (_instant)
            {
                ai.InstantSit(locatorGroup,_state, ()=> { Complete(); });
            }
            else
            {
                ai.MoveToLocatorForSit(locatorGroup, _state, () => { Complete(); });
            }
        }
        else
        {
            Debug.LogError(c + " cant sit.");
        }
    }
    
    public override void ExecuteInstant()
    {
        MapLocatorGroupComponent locatorGroup = _areaLoader.GetItem(_itemDataManager.GetItemById(_itemId)).VisualController.GetActiveLocatorGroups().Find(group => !group.IsReserved());
        Character c = _characterManager.CreateOrGetCharacter(_characterName);
        CharacterAI ai;
        if (c.gameObject.TryGetComponent(out ai))
        {
            ai.InstantSit(locatorGroup, _state, () => { Complete(); });
        }
        else
        {
            Debug.LogError(c + " cant sit.");
        }
    }
    
    public override void Skip()
    {
        // The character is reset first and then seated instantly, so an interrupted walk still
        // ends with the character sitting.
        Character c = _characterManager.CreateOrGetCharacter(_characterName);
        c.Reset();
        ExecuteInstant();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        _itemId = commandData.GetIntParam("ItemId");
        _instant = commandData.GetOptionalBoolParam("Instant");
        _state = commandData.GetParam("StateName");
    }

    public override void ExecutePromo()
    {
        Execute();
    }
}
