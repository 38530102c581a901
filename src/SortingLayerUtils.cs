using System.Collections.Generic;
using UnityEngine;

public class SortingLayerUtils
{
    /// <summary>
    /// Returns the original layer name of each renderer so ApplyPreviousLayers can restore it.
    /// </summary>
    public static Dictionary<SpriteRenderer, string> ChangeAllLayerNames(Transform t, string name)
    {
        Dictionary<SpriteRenderer, string> dict = new Dictionary<SpriteRenderer, string>();
        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            dict.Add(sr, sr.sortingLayerName);
            sr.sortingLayerName = name;
        }

        // GetComponentsInChildren includes t itself, whose renderer is already taken above.
        // Inactive children are skipped here.
        foreach (SpriteRenderer childRenderer in t.GetComponentsInChildren<SpriteRenderer>())
        {
            if (childRenderer == sr) continue;
            dict.Add(childRenderer, childRenderer.sortingLayerName);
            childRenderer.sortingLayerName = name;
        }

        return dict;
    }

    public static void ApplyPreviousLayers(Dictionary<SpriteRenderer, string> previousLayers)
    {
        foreach (var spriteRenderer in previousLayers.Keys)
        {
            spriteRenderer.sortingLayerName = previousLayers[spriteRenderer];
        }
    }

    /// <summary>
    /// A renderer on t is also returned by GetComponentsInChildren, so it is skipped there and
    /// raised once. Inactive children are included.
    /// </summary>
    public static void IncreaseAllSortingOrders(Transform t, int amount)
    {
        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sortingOrder += amount;
        }

        foreach (SpriteRenderer childRenderer in t.GetComponentsInChildren<SpriteRenderer>(true))
        {
            if (childRenderer == sr) continue;
            childRenderer.sortingOrder += amount;
        }
    }
}
