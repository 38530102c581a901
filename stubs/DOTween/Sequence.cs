// Stand-in for DOTween's Sequence: a timeline of nested tweens, intervals and callbacks. The sequence drives its
// nested tweens itself (each takes its start values when the timeline first reaches it), its ease warps the whole
// timeline, and killing it kills them too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween also offers Prepend and PrependCallback on sequences, and defines Append, Join,
    /// Insert and the rest as extension methods; here only the members below exist, as instance
    /// methods, so nothing but an interval can be put before the existing timeline.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item { public float at; public Tween tween; public TweenCallback callback; }

        private List<Item> items = new List<Item>();
        private float lastInsert;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Join(Tween t) { return Insert(lastInsert, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (!CanAdd(t)) return this;
            duration = Math.Max(duration, atPosition + Nest(t));
            items.Add(new Item { at = atPosition, tween = t });
            lastInsert = atPosition;
            return this;
        }

        public Sequence AppendInterval(float interval) { if (Open) duration += Math.Max(0f, interval); return this; }

        public Sequence PrependInterval(float interval) { if (Open) Shift(Math.Max(0f, interval)); return this; }

        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (!Open || callback == null) return this;
            items.Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        private bool Open { get { return active && !started; } }

        private bool CanAdd(Tween t) { return Open && t != null && t != this && t.active && t.parent == null && !t.started; }

        /// <summary>Hands a tween to this sequence and returns its length on the timeline (delay included).</summary>
        private float Nest(Tween t)
        {
            t.parent = this;
            t.playing = false;
            if (t.loops < 0) t.loops = 1; // infinite loops are not allowed inside a sequence
            return t.delay + t.Duration();
        }

        private void Shift(float by)
        {
            foreach (var it in items) it.at += by;
            duration += by;
        }

        internal override bool Startup()
        {
            items = items.OrderBy(i => i.tween == null ? i.at : i.at + i.tween.delay).ToList();
            return true;
        }

        // For Restart and Incremental loops the nested tweens go back to their start before the next loop.
        internal override void NewLoop()
        {
            if (loopType == LoopType.Yoyo) return;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var t = items[i].tween;
                if (t != null && t.started) t.MoveTo(0f, false, false);
            }
        }

        private float Inner(int k, float lp)
        {
            float t = loopType == LoopType.Yoyo && k % 2 == 1 ? duration - lp : lp;
            return ease == Ease.Linear || duration <= 0f ? t : duration * EaseManager.Evaluate(ease, t, duration, overshoot, period);
        }

        internal override bool ApplyLoop(int k, float a, float b, bool fresh, bool own, bool inner)
        {
            float ia = Inner(k, a), ib = Inner(k, b);
            if (ia == ib && !fresh) return true;
            bool forward = ib >= ia;
            int v = version;
            for (int n = 0; n < items.Count; n++)
            {
                var it = items[forward ? n : items.Count - 1 - n];
                if (it.callback != null)
                {
                    bool hit = forward ? (it.at > ia || fresh && it.at >= ia) && it.at <= ib : it.at < ia && it.at >= ib;
                    if (hit && inner) Call(it.callback);
                }
                else
                {
                    var t = it.tween;
                    float local = ib - it.at - t.delay;
                    if (local < 0f && !t.started) continue;
                    local = Math.Min(Math.Max(local, 0f), t.Duration());
                    if (t.started && t.position == local) continue;
                    t.MoveTo(local, own, inner);
                }
                if (!active || version != v) return true;
            }
            return true;
        }

        internal override void Deactivate(bool callbacks)
        {
            if (!active) return;
            foreach (var it in items) it.tween?.Deactivate(callbacks);
            base.Deactivate(callbacks);
        }
    }
}
