// Stand-in for DOTween's Tween: the base of tweeners and sequences. It holds the timeline (delay, duration, loops,
// ease), the callbacks and play control; the hidden runner advances root tweens each frame, and a sequence drives
// the tweens nested in it. Safe mode: a tween whose target object was destroyed, or whose value can no longer be
// read or written, is killed quietly.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object id;
        public object target;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;
        internal float delay, duration, elapsedDelay, position, overshoot = 1.70158f, period;
        internal int loops = 1, createdFrame, version;
        internal LoopType loopType;
        internal Ease ease;
        internal UpdateType updateType;
        internal bool independent, autoKill = true, relative, speedBased;
        internal bool active = true, playing = true, backwards, started, startFired, complete, fresh = true;
        internal Sequence parent;

        internal Tween()
        {
            ease = DOTween.defaultEaseType;
            DOTweenComponent.Add(this);
        }

        public bool IsActive() => active;
        public bool IsPlaying() => active && playing;
        public bool IsComplete() => active && complete;

        /// <summary>Duration without the delay; with loops it is infinite for infinite loops.</summary>
        public float Duration(bool includeLoops = true) => !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;

        public float Elapsed(bool includeLoops = true) => includeLoops ? position : position - LoopAt(position) * duration;

        /// <summary>Progress of the current loop, 0 to 1, counted 1 to 0 in the backward loops of a yoyo.</summary>
        public float ElapsedDirectionalPercentage()
        {
            if (duration <= 0) return started ? 1f : 0f;
            int k = LoopAt(position);
            float p = Math.Min(1f, Math.Max(0f, (position - k * duration) / duration));
            return loopType == LoopType.Yoyo && k % 2 == 1 ? 1f - p : p;
        }

        // ---- Control (nested tweens are controlled by their sequence only) ----
        public void Kill(bool complete = false)
        {
            if (!active || parent != null) return;
            if (complete) Complete();
            if (active) Deactivate(true);
        }

        public void Complete() => Complete(false);

        /// <summary>Sends the tween to its end and fires OnComplete. withCallbacks: whether a sequence fires its
        /// inserted callbacks on the way. Tweens with infinite loops cannot complete.</summary>
        public void Complete(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0 || complete) return;
            elapsedDelay = delay;
            backwards = false;
            MoveTo(float.MaxValue, true, withCallbacks);
        }

        public void Restart(bool includeDelay = true)
        {
            if (!active || parent != null) return;
            Rewind(includeDelay);
            backwards = false;
            playing = true;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!active || parent != null) return;
            playing = false;
            if (includeDelay) elapsedDelay = 0f;
            if (started && position > 0) MoveTo(0f, false, false);
            fresh = true;
            complete = false;
        }

        public void PlayBackwards() { if (active && parent == null) { backwards = true; playing = true; } }
        public void PlayForward() { if (active && parent == null) { backwards = false; playing = true; } }

        // ---- Timeline ----
        internal Tween Root { get { var t = this; while (t.parent != null) t = t.parent; return t; } }

        /// <summary>The loop a position falls in; a loop's end belongs to that loop.</summary>
        internal int LoopAt(float p)
        {
            if (p <= 0 || duration <= 0) return 0;
            int k = (int)Math.Ceiling(p / duration) - 1;
            return loops > 0 && k >= loops ? loops - 1 : Math.Max(k, 0);
        }

        /// <summary>Advances a root tween by one frame's time.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing || parent != null) return;
            dt *= timeScale;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            MoveTo(backwards ? position - dt : position + dt, true, true);
        }

        /// <summary>Goes to a position (delay excluded, loops included), applying each loop crossed in order.
        /// own: fire this tween's callbacks; inner: fire callbacks inserted in sequences.</summary>
        internal void MoveTo(float to, bool own, bool inner)
        {
            if (!active) return;
            if (!TargetAlive()) { Root.Deactivate(false); return; }
            if (!started)
            {
                started = true;
                if (!Startup()) { Root.Deactivate(false); return; }
            }
            int v = ++version;
            float full = Duration();
            to = to < 0f ? 0f : to > full ? full : to;
            if (own && !startFired)
            {
                startFired = true;
                Call(onStart);
                if (Stale(v)) return;
            }
            float from = position;
            position = to;
            bool wasComplete = complete;
            complete = loops >= 0 && to >= full;
            int steps = 0;
            if (duration <= 0f)
            {
                if (!Run(0, 0f, 0f, fresh, own, inner, v)) return;
                if (complete && !wasComplete) steps = Math.Max(loops, 1);
                fresh = false;
            }
            else if (to >= from)
            {
                int k0 = LoopAt(from), k1 = LoopAt(to);
                if (k1 - k0 > 1000) { steps += k1 - 1 - k0; k0 = k1 - 1; from = k0 * duration; }
                for (int k = k0; k <= k1; k++)
                {
                    bool newLoop = k != k0;
                    float a = newLoop ? 0f : from - k * duration, b = k == k1 ? to - k * duration : duration;
                    if (newLoop) NewLoop();
                    if (!Run(k, a, b, newLoop ? loopType != LoopType.Yoyo : fresh, own, inner, v)) return;
                    if (b >= duration && (a < duration || newLoop)) steps++;
                }
                fresh = false;
            }
            else
            {
                int k0 = LoopAt(from), k1 = LoopAt(to);
                for (int k = k0; k >= k1; k--)
                {
                    float a = k == k0 ? from - k * duration : duration, b = k == k1 ? to - k * duration : 0f;
                    if (!Run(k, a, b, false, own, inner, v)) return;
                }
                fresh = to <= 0f;
            }
            if (!own) return;
            Call(onUpdate);
            for (int i = 0; i < steps && !Stale(v); i++) Call(onStepComplete);
            if (Stale(v)) return;
            if (complete && !wasComplete)
            {
                if (parent == null) playing = false;
                Call(onComplete);
                if (!Stale(v) && autoKill && parent == null) Kill();
            }
            else if (backwards && to <= 0f && parent == null) playing = false;
        }

        private bool Run(int k, float a, float b, bool isFresh, bool own, bool inner, int v)
        {
            if (!ApplyLoop(k, a, b, isFresh, own, inner)) { Root.Deactivate(false); return false; }
            return !Stale(v);
        }

        private bool Stale(int v) { return !active || version != v; }

        internal bool TargetAlive() { return !(target is UnityEngine.Object o) || o != null; }

        /// <summary>Runs when the tween first starts (after its delay): takes start values. False kills it.</summary>
        internal virtual bool Startup() { return true; }

        /// <summary>Applies one loop from local time a to b (0..duration). False means safe mode must kill it.</summary>
        internal abstract bool ApplyLoop(int k, float a, float b, bool fresh, bool own, bool inner);

        internal virtual void NewLoop() { }

        internal virtual void Deactivate(bool callbacks)
        {
            if (!active) return;
            active = false;
            playing = false;
            if (callbacks) Call(onKill);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e); }
        }
    }
}
