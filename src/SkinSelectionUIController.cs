using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skin selection panel: holds the item (or item set) being chosen for; cancelling closes
/// it, so the next selection opens a new panel.
/// </summary>
public class SkinSelectionUIController : MonoBehaviour
{
    private List<MapItemSkinController> _skinControllers = new List<MapItemSkinController>();
    private SkinSetData _skinSetData;

    public void SetData(MapItemSkinController skinController)
    {
        _skinControllers = new List<MapItemSkinController> { skinController };
        _skinSetData = null;
    }

    public void SetData(List<MapItemSkinController> skinControllers, SkinSetData skinSetData)
    {
        _skinControllers = skinControllers;
        _skinSetData = skinSetData;
    }

    /// <summary>
    /// Replaces the first controller, the one the single-item selection shows.
    /// </summary>
    public void UpdateSkinController(MapItemSkinController skinController)
    {
        _skinControllers[0] = skinController;
    }

    public void OnCancelButtonClick()
    {
        Destroy(gameObject);
    }
}
