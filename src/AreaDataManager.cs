/*
 * Keeps the map's area list loaded from the "Areas" collection. Preloading stores the collection
 * in a field, and GetAreaList reads from that field, so GetAreaList throws until the preload
 * callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;

/// <summary>
/// Holds the areas of the map.
/// </summary>
public class AreaDataManager : ZenjectBaseManager<AreaDataManager>
{
    private AreaDataCollection _areaDataCollection;

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<AreaDataCollection>("Areas", collection => { _areaDataCollection = collection; });
        yield return WaitForAssets();
    }

    public List<AreaData> GetAreaList()
    {
        return _areaDataCollection.Areas;
    }
}
