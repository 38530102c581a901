// Stand-in for DOTween's DOVirtual: delayed calls and one-off eased values.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>Calls back after the delay; by default in real time, ignoring Time.timeScale.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale).SetAutoKill(true);
        }

        /// <summary>The value between from and to at a fraction (0..1) of the way, along the ease.</summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, 1f, 1.70158f, 0f);
        }
    }
}
