using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

/// <summary>
/// Loads the areas of the map in the main scene: they are held back until the story is ready, so
/// their scenery shows whether each is open, and then found by number.
/// </summary>
public class AreaLoader : IInitializable
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;

    private List<MapAreaComponent> _areas;

    public void Initialize()
    {
        _areas = Object.FindObjectsOfType<MapAreaComponent>().ToList();
        _areas.ForEach(area => area.gameObject.SetActive(false));
        _extendedQuestManager.WaitForActivation(() => _areas.ForEach(area => area.gameObject.SetActive(true)));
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
