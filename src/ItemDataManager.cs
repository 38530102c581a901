using com.calnero.managers;

/// <summary>
/// Holds the data of the map items.
/// </summary>
public class ItemDataManager : ZenjectBaseManager<ItemDataManager>
{
}
