using UnityEngine;

/// <summary>
/// An item of the café map, named by its template name.
/// </summary>
public class MapItemBase : MonoBehaviour
{
    public int ItemId;

    public MapItemVisualController VisualController
    {
        get { return GetComponent<MapItemVisualController>(); }
    }
}
