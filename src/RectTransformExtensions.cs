using UnityEngine;

public static class RectTransformExtensions
{
    /// <summary>
    /// Sets the anchored position's y and keeps its x.
    /// </summary>
    public static void SetAnchoredPositionY(this RectTransform rectTransform, float y)
    {
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
    }
}
