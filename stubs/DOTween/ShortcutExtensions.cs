// Stand-in for DOTween's ShortcutExtensions: the DO* tweens on Transform, Camera, SpriteRenderer and CanvasGroup,
// each targeting the object it moves, and DOKill/DOComplete by that target.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's class has many more shortcuts, such as DORotate, DOLocalMove, DOLocalMoveX,
    /// DOMoveZ and DOPunchScale, and DOKill and DOComplete on Material as well; only the ones below
    /// exist here.
    /// </summary>
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetOptions(snapping).SetTarget(target);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, false, AxisConstraint.X, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, false, AxisConstraint.Y, endValue, duration, snapping);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, true, AxisConstraint.Y, endValue, duration, snapping);

        private static Tweener Move(Transform target, bool local, AxisConstraint axis, float endValue, float duration, bool snapping)
        {
            var end = axis == AxisConstraint.X ? new Vector3(endValue, 0f, 0f) : new Vector3(0f, endValue, 0f);
            var t = local ? DOTween.To(() => target.localPosition, x => target.localPosition = x, end, duration)
                          : DOTween.To(() => target.position, x => target.position = x, end, duration);
            return t.SetOptions(axis, snapping).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // ---- Camera, SpriteRenderer, CanvasGroup ----
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
            => DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) => Alpha(() => target.color, c => target.color = c, endValue, duration, target);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);

        /// <summary>Tweens only the alpha of a colour property.</summary>
        internal static Tweener Alpha(Func<Color> get, Action<Color> set, float endValue, float duration, object target)
            => DOTween.To(() => get().a, a => { var c = get(); c.a = a; set(c); }, endValue, duration).SetTarget(target);

        // ---- Control by target ----
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }
}
