/// <summary>
/// Names a locator by its area and name.
/// </summary>
public class LocatorData
{
    public int AreaId;
    public string Name;

    public LocatorData(int areaId, string name)
    {
        AreaId = areaId;
        Name = name;
    }
}
