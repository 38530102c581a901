// Stand-in for DOTween's TweenSettingsExtensions: the chainable settings and callbacks, each returning the same
// tween. As in DOTween's safe mode they are ignored on a null or killed tween; timing settings (loops, delay,
// relative, speed-based) are ignored once the tween has started.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static T With<T>(T t, Action<T> set, bool timing = false) where T : Tween
        {
            if (t != null && t.active && !(timing && t.started)) set(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => With(t, x => x.ease = ease);
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween => With(t, x => { x.ease = ease; x.overshoot = overshoot; });

        /// <summary>-1 loops forever; 0 counts as 1. Infinite loops are not allowed inside a sequence.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween => With(t, x =>
        {
            x.loops = loops == 0 ? 1 : loops < 0 ? (x.parent != null ? 1 : -1) : loops;
            x.loopType = loopType;
        }, true);

        public static T SetDelay<T>(this T t, float delay) where T : Tween => With(t, x => x.delay = Math.Max(0f, delay), true);
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t.SetUpdate(UpdateType.Normal, isIndependentUpdate);
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
            => With(t, x => { x.updateType = updateType; x.independent = isIndependentUpdate; });
        /// <summary>The duration given becomes a speed in units per second (tweeners only).</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween => With(t, x => x.speedBased = isSpeedBased, true);
        public static T SetId<T>(this T t, object id) where T : Tween => With(t, x => x.id = id);
        public static T SetTarget<T>(this T t, object target) where T : Tween => With(t, x => x.target = target);
        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween => With(t, x => x.relative = isRelative, true);
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween => With(t, x => x.autoKill = autoKillOnCompletion);

        /// <summary>Vector tweens: write only one axis; snapping rounds the values to whole numbers.</summary>
        public static Tweener SetOptions(this Tweener t, AxisConstraint axisConstraint, bool snapping = false) => With(t, x => { x.axis = axisConstraint; x.snapping = snapping; });
        public static Tweener SetOptions(this Tweener t, bool snapping) => With(t, x => x.snapping = snapping);

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onStart = action);
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onUpdate = action);
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onStepComplete = action);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onComplete = action);
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onKill = action);

        public static T Pause<T>(this T t) where T : Tween => With(t, x => { if (x.parent == null) x.playing = false; });
        /// <summary>Resumes a paused tween (a completed one stays complete).</summary>
        public static T Play<T>(this T t) where T : Tween => With(t, x => { if (x.parent == null && !(x.complete && !x.backwards)) x.playing = true; });
    }
}
