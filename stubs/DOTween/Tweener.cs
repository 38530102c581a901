// Stand-in for DOTween's Tweener: a tween that moves one value, held as up to four floats (float, int, vector or
// colour components), from the start value it reads when it starts to its end value along the ease.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Tweener is abstract, with a typed TweenerCore and plugin for each kind of value;
    /// here one concrete class moves every value as an array of floats, and DOTween's
    /// ChangeStartValue, ChangeEndValue and ChangeValues are absent, so a tween's values cannot be
    /// changed after it is made.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Func<float[]> getter;
        private readonly Action<float[]> setter;
        private readonly float[] endValue;
        private float[] start, end, change;
        internal AxisConstraint axis;
        internal bool snapping;

        internal Tweener(Func<float[]> getter, Action<float[]> setter, float[] endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
        }

        private int AxisIndex { get { return axis == AxisConstraint.X ? 0 : axis == AxisConstraint.Y ? 1 : axis == AxisConstraint.Z ? 2 : axis == AxisConstraint.W ? 3 : -1; } }

        private bool Uses(int i) { return axis == AxisConstraint.None || i == AxisIndex; }

        internal override bool Startup()
        {
            if (!Read(out start)) return false;
            int n = endValue.Length;
            end = new float[n];
            change = new float[n];
            for (int i = 0; i < n; i++)
            {
                end[i] = relative ? start[i] + endValue[i] : endValue[i];
                change[i] = end[i] - start[i];
            }
            // A speed-based tween's duration held its speed: it takes the distance over that speed.
            if (speedBased)
            {
                float squared = 0f;
                foreach (var c in change) squared += c * c;
                duration = duration > 0f ? (float)Math.Sqrt(squared) / duration : 0f;
            }
            return true;
        }

        internal override bool ApplyLoop(int k, float a, float b, bool fresh, bool own, bool inner)
        {
            float t = loopType == LoopType.Yoyo && k % 2 == 1 ? duration - b : b;
            float e = t >= duration ? 1f : t <= 0f ? 0f : EaseManager.Evaluate(ease, t, duration, overshoot, period);
            int inc = loopType == LoopType.Incremental ? k : 0;
            float[] v;
            if (axis == AxisConstraint.None) v = new float[end.Length];
            else if (!Read(out v)) return false;
            for (int i = 0; i < v.Length && i < end.Length; i++)
            {
                if (!Uses(i)) continue;
                float x = (e == 1f ? end[i] : e == 0f ? start[i] : start[i] + change[i] * e) + change[i] * inc;
                v[i] = snapping ? (float)Math.Round(x) : x;
            }
            try { setter(v); }
            catch (Exception ex) { return Fail(ex); }
            return true;
        }

        private bool Read(out float[] value)
        {
            value = null;
            try { value = (float[])getter().Clone(); return true; }
            catch (Exception ex) { return Fail(ex); }
        }

        private static bool Fail(Exception ex)
        {
            Debug.LogWarning("DOTween: the tweened value could not be read or written, so the tween was killed (" + ex.GetType().Name + ": " + ex.Message + ")");
            return false;
        }
    }
}
