using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using com.calnero.requirements;
using UnityEngine;
using Zenject;

/// <summary>
/// Finds the idle cutscenes characters play between story scenes, from the "Idles" collection:
/// among a character's idles whose quest requirements hold and whose mode allows them now, one of
/// the highest priority, picked by weight.
/// </summary>
public class IdleManager : ZenjectBaseManager<IdleManager>
{
    [Inject] private IRequirementController _requirementController;

    public IdleCollection IdleCollection;

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<IdleCollection>("Idles", collection => { IdleCollection = collection; });
        yield return WaitForAssets();
    }

    /// <summary>
    /// The next idle after the current one (null when none played yet), given those played so far.
    /// </summary>
    public void TryFindIdleCutscene(int characterId, out IdleData idleData, Cutscene current, List<IdleData> history)
    {
        idleData = IdleCollection.Idles.FindAll(idle => idle.CharacterId == characterId && IsAllowed(idle, current, history)).PickByPriorityAndWeight();
    }

    public void TryFindUserClickCutscene(int characterId, out IdleData idleData)
    {
        idleData = IdleCollection.Idles.FindAll(idle => idle.CharacterId == characterId && idle.IdleMode == IdleMode.UserClick && AreRequirementsMet(idle)).PickByPriorityAndWeight();
    }

    private bool IsAllowed(IdleData idle, Cutscene current, List<IdleData> history)
    {
        if (!AreRequirementsMet(idle))
            return false;
        switch (idle.IdleMode)
        {
            case IdleMode.Spawn:
                return history.Count == 0;
            case IdleMode.Loop:
                return true;
            case IdleMode.Once:
                return !history.Contains(idle);
            case IdleMode.NoSuccessiveLoop:
                return current == null || current.CutsceneName != idle.CutsceneName;
            case IdleMode.NotFirstLoop:
                return history.Count > 0;
            default:
                return false;
        }
    }

    private bool AreRequirementsMet(IdleData idle)
    {
        return (idle.QuestRequirements ?? new List<int>()).All(id => _requirementController.IsRequirementMet(id.ToString()))
            && (idle.QuestNotCompleteRequirements ?? new List<int>()).All(id => !_requirementController.IsRequirementMet(id.ToString()));
    }
}
