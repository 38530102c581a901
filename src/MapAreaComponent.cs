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

    /// <summary>
    /// An area is open once the story has reached it.
    /// </summary>
    public bool IsUnlocked
    {
        get { return AreaNo <= _extendedQuestManager.ActiveAreaNo; }
    }

    /// <summary>
    /// Items are named by their template name.
    /// </summary>
    public MapItemBase GetItem(string templateName)
    {
        return GetComponentsInChildren<MapItemBase>(true).FirstOrDefault(item => item.name == templateName);
    }
}
