using System.Collections.Generic;
using System.Linq;
using RSG;
using UnityEngine;
using Zenject;

/// <summary>
/// Loads the areas of the map in the main scene: they are held back until the story is ready, so
/// their scenery shows whether each is open, and then found by number.
/// </summary>
public class AreaLoader : IInitializable
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private CutsceneManager _cutsceneManager;

    private List<MapAreaComponent> _areas;

    public void Initialize()
    {
        _areas = Object.FindObjectsOfType<MapAreaComponent>().ToList();
        _areas.ForEach(area => area.gameObject.SetActive(false));
        _extendedQuestManager.WaitForActivation(() => _areas.ForEach(area => area.gameObject.SetActive(true)));
    }

    /// <summary>
    /// Shows the area on the map whatever the story has reached; an area the scene does not hold
    /// is left out.
    /// </summary>
    public void LoadArea(AreaData areaData)
    {
        var area = GetMapAreaByAreaNo(areaData.areaNo);
        if (area != null)
            area.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the map as the cutscenes leave it: each runs in startup mode, after the one before it.
    /// </summary>
    public IPromise ProcessMap(List<string> cutsceneNames)
    {
        return Promise.Sequence(cutsceneNames.Select(name => _cutsceneManager.GetCutscene(name)).Where(cutscene => cutscene != null)
            .Select(cutscene => (System.Func<IPromise>)(() =>
            {
                cutscene.ExecutionMode = ExecutionMode.Startup;
                return cutscene.Start();
            })));
    }

    public List<MapAreaComponent> GetAllAreas()
    {
        return _areas;
    }

    public MapAreaComponent GetMapAreaByAreaNo(int areaNo)
    {
        return _areas.Find(area => area.AreaNo == areaNo);
    }

    public MapItemBase GetItem(ItemData itemData)
    {
        return GetMapAreaByAreaNo(itemData.areaNo).GetItem(itemData.templateName);
    }
}
