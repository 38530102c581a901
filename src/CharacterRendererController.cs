using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The props a character can hold (phone, tablet, cup...). Animator states show only the ones
/// they need.
/// </summary>
public class CharacterRendererController : MonoBehaviour
{
    public List<GameObject> Items = new List<GameObject>();

    public void HideAll()
    {
        foreach (var item in Items)
            item.SetActive(false);
    }

    public void ShowItem(int index)
    {
        Items[index].SetActive(true);
    }
}
