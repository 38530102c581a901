/*
 * Walks a character to a locator picked at random from a list of area and name pairs. Only areas
 * the player has reached count. The command completes at once when no locator qualifies, when the
 * locator is missing, or when the character is already within half a unit of it. Otherwise it
 * completes when the move callback fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CharacterRandomWalkTo : CutsceneCommand, IIdleOnlyCommand
{
    [Inject]
    LocatorLoader _locatorLoader;
    [Inject]
    CharacterManager _characterManager;
    [Inject]
    ExtendedQuestManager _extendedQuestManager;

    string _characterName;
    /// <summary>
    /// Filled by ProcessCommandData, with the area id and name at the same position forming one
    /// pair.
    /// </summary>
    private List<LocatorData> _locators = new List<LocatorData>();
    public override void Execute()
    {
        var c = _characterManager.CreateOrGetCharacter(_characterName);

        // Only entries whose area id is no greater than the active area number qualify. For
        // example, with ActiveAreaNo 2, areas 1 and 2 qualify and area 3 does not.
        var locatorData = _locators.FindAll(l => _extendedQuestManager.ActiveAreaNo >= l.AreaId).GetRandomElement();

        if (locatorData != null)
        {
            var locator = _locatorLoader.GetLocator(locatorData.AreaId, locatorData.Name);

            // Unity's implicit bool check rejects a missing or destroyed locator, and the 0.5
            // threshold counts a nearby character as already arrived.
            if (locator && Vector3.Distance(c.transform.position, locator.transform.position) > .5f)
            {
                var ai = c.GetComponent<CharacterAI>();
                // A seated character is stood up before walking so that MoveTo starts from a
                // standing pose.
                if (ai.IsSitting())
                {
                    ai.Stand();
                }

                // Complete runs whatever the move result and status are.
                c.MoveTo(locator.transform, (result, status) => { Complete(); });
            }
            else
            {
                Complete();
            }
        }
        else
        {
            Complete();
        }
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        string locatorAreaIds = commandData.GetParam("LocatorAreaIds").Trim();
        string locatorNames = commandData.GetParam("LocatorNames").Trim();
        // The ids are paired with the names by index. For example, ids "1,2" and names "Door, Bar"
        // give (1, Door) and (2, Bar). The name list sets the count, so it must not be longer than
        // the id list.
        int[] locatorAreaId = Array.ConvertAll(locatorAreaIds.Split(','), int.Parse);
        string[] nameList = locatorNames.Split(',');
        for (int i = 0; i < nameList.Length; i++)
        {
            _locators.Add(new LocatorData(locatorAreaId[i],nameList[i].Trim()));
        }
    }
}
