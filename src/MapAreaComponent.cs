using System.Linq;
using UnityEngine;
using Zenject;

/// <summary>
/// An area of the café map in the main scene, holding its items, locators and scenery.
/// </summary>
public class MapAreaComponent : MonoBehaviour
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;

    public int AreaNo;

    private static readonly Color LockedTint = new Color(0.5f, 0.5f, 0.5f);
    private bool _forceUnlocked;

    /// <summary>
    /// An area is open once the story has reached it, or when forced open.
    /// </summary>
    public bool IsUnlocked
    {
        get { return _forceUnlocked || AreaNo <= _extendedQuestManager.ActiveAreaNo; }
    }

    public void ForceUnlock()
    {
        _forceUnlocked = true;
    }

    /// <summary>
    /// Darkens the area's art with the tint of a locked area, or takes the tint off.
    /// </summary>
    public void SetUnlockTint(bool isTinted)
    {
        foreach (var spriteRenderer in GetComponentsInChildren<SpriteRenderer>(true))
            spriteRenderer.color = isTinted ? LockedTint : Color.white;
    }

    /// <summary>
    /// Items are named by their template name.
    /// </summary>
    public MapItemBase GetItem(string templateName)
    {
        return GetComponentsInChildren<MapItemBase>(true).FirstOrDefault(item => item.name == templateName);
    }
}
