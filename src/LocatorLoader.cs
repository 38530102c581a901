/*
 * Finds locators under an area's map object, which comes from AreaLoader by area number. Each call
 * walks the area's whole hierarchy again, including inactive objects, because
 * GetComponentsInChildren is called with true.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;

/// <summary>
/// Finds the named locators and the locator groups of the map areas.
/// </summary>
public class LocatorLoader
{
    [Inject] private AreaLoader _areaLoader;

    public MapLocator GetLocator(int areaId, string locatorName)
    {
        // Returns null when no locator has this name. With duplicate names, the first one in
        // hierarchy order is returned.
        return _areaLoader.GetMapAreaByAreaNo(areaId).GetComponentsInChildren<MapLocator>(true).FirstOrDefault(locator => locator.name == locatorName);
    }

    public List<MapLocator> GetLocators(int areaId)
    {
        return _areaLoader.GetMapAreaByAreaNo(areaId).GetComponentsInChildren<MapLocator>(true).ToList();
    }

    public List<MapLocatorGroupComponent> GetLocatorGroupList(int areaId, LocatorTypeDefinitions.LocatorGroupTypes type)
    {
        // Only groups whose Type equals the asked type are returned. The list is empty when there
        // are none.
        return _areaLoader.GetMapAreaByAreaNo(areaId).GetComponentsInChildren<MapLocatorGroupComponent>(true).Where(group => group.Type == type).ToList();
    }
}
