// Stand-in for DOTween's UI module: the DO* tweens on Graphic (Image, Text, TMP text), RectTransform and ScrollRect,
// each targeting the component it moves.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's UI module has more shortcuts, such as DOFillAmount on Image and DOAnchorPosX; only
    /// these six exist here.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => ShortcutExtensions.Alpha(() => target.color, c => target.color = c, endValue, duration, target);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration).SetOptions(snapping).SetTarget(target);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(0f, endValue), duration).SetOptions(AxisConstraint.Y, snapping).SetTarget(target);

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration).SetOptions(snapping).SetTarget(target);

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.horizontalNormalizedPosition, x => target.horizontalNormalizedPosition = x, endValue, duration).SetOptions(snapping).SetTarget(target);
    }
}
