using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls a vertical list so that one of its items is in view.
/// </summary>
public class ScrollRectEnsureVisible : MonoBehaviour
{
    [SerializeField] private ScrollRect ScrollRect;

    /// <summary>
    /// The first item is at the top (1) and the last at the bottom (0), the rest in between.
    /// </summary>
    public void CenterOnItem(RectTransform target)
    {
        int count = ScrollRect.content.childCount;
        float position = count > 1 ? 1f - (float)target.GetSiblingIndex() / (count - 1) : 1f;
        ScrollRect.normalizedPosition = new Vector2(ScrollRect.normalizedPosition.x, position);
    }
}
