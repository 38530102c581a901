// Stand-in for DOTween's DOTween class: generic tweens and sequences, control of root tweens by target or id, and
// the global settings (reset with the runner, so with the engine).
using System;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static Ease _defaultEaseType = Ease.OutQuad;
        private static float _timeScale = 1f;

        /// <summary>Ease given to new tweeners (sequences start Linear).</summary>
        public static Ease defaultEaseType { get => _defaultEaseType; set { DOTweenComponent.Ensure(); _defaultEaseType = value; } }
        /// <summary>Scales the time of every tween.</summary>
        public static float timeScale { get => _timeScale; set { DOTweenComponent.Ensure(); _timeScale = value; } }

        internal static void ResetDefaults() { _defaultEaseType = Ease.OutQuad; _timeScale = 1f; }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new Tweener(() => new[] { getter() }, a => setter(a[0]), new[] { endValue }, duration);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new Tweener(() => new float[] { getter() }, a => setter((int)Math.Round(a[0])), new float[] { endValue }, duration);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => new Tweener(() => { var v = getter(); return new[] { v.x, v.y }; }, a => setter(new Vector2(a[0], a[1])), new[] { endValue.x, endValue.y }, duration);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new Tweener(() => { var v = getter(); return new[] { v.x, v.y, v.z }; }, a => setter(new Vector3(a[0], a[1], a[2])),
                new[] { endValue.x, endValue.y, endValue.z }, duration);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => new Tweener(() => { var c = getter(); return new[] { c.r, c.g, c.b, c.a }; }, a => setter(new Color(a[0], a[1], a[2], a[3])),
                new[] { endValue.r, endValue.g, endValue.b, endValue.a }, duration);

        // Root tweens whose target is the object or whose id equals it (nested tweens are left to their sequence).
        private static Tween[] Find(object targetOrId) => DOTweenComponent.Tweens.Where(t => t.active && t.parent == null &&
            (targetOrId == null || ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId)))).ToArray();

        public static int Kill(object targetOrId, bool complete = false) => Each(targetOrId, t => t.Kill(complete));
        public static int Complete(object targetOrId, bool withCallbacks = false) => Each(targetOrId, t => t.Complete(withCallbacks));

        private static int Each(object targetOrId, Action<Tween> action, bool all = false)
        {
            if (targetOrId == null && !all) return 0;
            var found = Find(targetOrId);
            foreach (var t in found) action(t);
            return found.Length;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
            => targetOrId != null && Find(targetOrId).Any(t => !alsoCheckIfIsPlaying || t.playing);

        /// <summary>Kills every tween (firing OnKill, never OnComplete). destroy: also destroys the runner and
        /// resets the settings.</summary>
        public static void Clear(bool destroy = false)
        {
            var all = Find(null);
            DOTweenComponent.Tweens.Clear();
            if (destroy) { DOTweenComponent.Shutdown(); ResetDefaults(); }
            foreach (var t in all) t.Deactivate(true);
        }

        /// <summary>No effect here: capacity grows as needed.</summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
    }
}
