using com.calnero.managers;

/// <summary>
/// Holds the skins of the map items.
/// </summary>
public class SkinInfoManager : ZenjectBaseManager<SkinInfoManager>
{
}
