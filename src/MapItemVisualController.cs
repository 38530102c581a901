using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows a map item: its sprite ("Items/&lt;template&gt;_&lt;look&gt;": Nice once repaired, RepairN for a
/// repair stage, SkinN for a skin), its base, and the locator groups characters use at it. A change
/// that is not instant grows the new look in.
/// </summary>
public class MapItemVisualController : MonoBehaviour
{
    private const float AppearDuration = 0.5f;

    [SerializeField] private SpriteRenderer Renderer;
    [SerializeField] private GameObject Base;

    /// <summary>The item this shows.</summary>
    public MapItemBase mainController
    {
        get { return GetComponent<MapItemBase>(); }
    }

    public MapItemSkinController SkinController
    {
        get { return GetComponent<MapItemSkinController>(); }
    }

    public List<MapLocatorGroupComponent> GetActiveLocatorGroups()
    {
        return GetComponentsInChildren<MapLocatorGroupComponent>().ToList();
    }

    public void CompleteRepair(bool instant)
    {
        ShowLook("Nice", instant);
    }

    public void SetRepairIndex(int index, bool instant)
    {
        ShowLook("Repair" + index, instant);
    }

    public void SetBase(bool visible, bool instant)
    {
        Base.SetActive(visible);
        if (visible && !instant)
            Grow(Base.transform);
    }

    /// <summary>
    /// Shows a skin while it is being chosen.
    /// </summary>
    public void SetSkinData(int index)
    {
        ShowLook("Skin" + index, true);
    }

    public void SetSkin(int index, bool instant)
    {
        ShowLook("Skin" + index, instant);
    }

    private void ShowLook(string look, bool instant)
    {
        Renderer.sprite = Resources.Load<Sprite>("Items/" + name + "_" + look);
        if (!instant)
            Grow(Renderer.transform);
    }

    private static void Grow(Transform target)
    {
        target.localScale = Vector3.zero;
        target.DOScale(1f, AppearDuration);
    }
}
