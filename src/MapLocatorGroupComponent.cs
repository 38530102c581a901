using UnityEngine;

/// <summary>
/// A place made of locators, at a map item or where characters come in: its "Sit" child is the seat
/// and its "Stand" child the spot to stand at the item. One character at a time reserves it.
/// </summary>
public class MapLocatorGroupComponent : MonoBehaviour
{
    public LocatorTypeDefinitions.LocatorGroupTypes Type;

    private Character _reservedBy;

    public bool IsReserved()
    {
        return _reservedBy != null;
    }

    public bool IsReservedBy(Character character)
    {
        return IsReserved() && _reservedBy == character;
    }

    public void Reserve(Character character)
    {
        _reservedBy = character;
    }

    public void ForceRelease()
    {
        _reservedBy = null;
    }

    /// <summary>
    /// Characters walk to the group itself.
    /// </summary>
    public Transform GetMoveLocation()
    {
        return transform;
    }

    public MapLocator GetSitLocator()
    {
        return GetLocator("Sit");
    }

    public MapLocator GetItemStandLocator()
    {
        return GetLocator("Stand");
    }

    public bool HasSitLocator()
    {
        return GetSitLocator() != null;
    }

    public bool HasStandLocator()
    {
        return GetItemStandLocator() != null;
    }

    private MapLocator GetLocator(string locatorName)
    {
        var locator = transform.Find(locatorName);
        return locator != null ? locator.GetComponent<MapLocator>() : null;
    }
}
