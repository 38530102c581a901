/*
 * Serves a food item to a seated character and plays SitEat, finishing when that action ends.
 * Instant mode serves nothing. There is no promo override, so promo and map promo modes use the
 * base completion after a 0.1 second delay and serve nothing either.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;
using com.calnero.puzzlecafe;

public class CharacterPutDish : CutsceneCommand
{
    [Inject]
    CharacterManager _characterManager;
    [Inject]
    FoodManager _foodManager;

    string _characterName;
    int _foodId;

    public override void Execute()
    {
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        var ai = c.GetComponent<CharacterAI>();
        // Without a current locator with a stand locator, Execute completes at once.
        if (ai.GetCurrentLocator() != null)
        {
            if (ai.GetCurrentLocator().HasStandLocator())
            {
                // The food is looked up by the id parsed in ProcessCommandData and is handed to
                // the AI before the eating action starts.
                var foodInfo = _foodManager.GetFood(_foodId);
                ai.PutDish(foodInfo);
                c.PlayAction("SitEat", null, () => { Complete(); });
                // Returning here keeps the fallback Complete below from finishing the command
                // before SitEat calls back.
                return;
            }
        }
        Complete();
    }
    
    public override void ExecuteInstant()
    {
        Complete();
    }
    
    public override void Skip()
    {
        // Skip stands the character up only when its current locator has a stand locator, and it
        // completes either way.
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        var ai = c.GetComponent<CharacterAI>();
        if (ai.GetCurrentLocator() != null)
        {
            if (ai.GetCurrentLocator().HasStandLocator())
            {
                ai.Stand();
            }
        }
        Complete();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        _foodId = commandData.GetIntParam("FoodId");
    }
}
