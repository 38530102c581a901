/*
 * Loads the "Items" collection during preload and looks items up in it by id. Lookups throw until
 * the preload callback has stored the collection.
 */
using System.Collections;
using com.calnero.managers;

/// <summary>
/// Holds the data of the map items.
/// </summary>
public class ItemDataManager : ZenjectBaseManager<ItemDataManager>
{
    private ItemDataCollection _itemDataCollection;

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<ItemDataCollection>("Items", collection => { _itemDataCollection = collection; });
        yield return WaitForAssets();
    }

    public ItemData GetItemById(int id)
    {
        // This is a linear search. An id with no match returns the element type's default value.
        return _itemDataCollection.Items.Find(item => item.id == id);
    }
}
