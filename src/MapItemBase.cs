using UnityEngine;
using Zenject;

/// <summary>
/// An item of the café map, named by its template name.
/// </summary>
public class MapItemBase : MonoBehaviour
{
    public int ItemId;

    [Inject] private ItemDataManager _itemDataManager;

    public MapItemVisualController VisualController
    {
        get { return GetComponent<MapItemVisualController>(); }
    }

    public ItemData GetItemData()
    {
        return _itemDataManager.GetItemById(ItemId);
    }
}
