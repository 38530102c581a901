// Stand-in for DOTween's hidden runner: the "[DOTween]" object (kept with DontDestroyOnLoad, made on first use) whose
// Update and LateUpdate advance every root tween. All of DOTween's live state hangs off it and is dropped when it is
// destroyed (Engine.Reset, DOTween.Clear(true)), so nothing outlives a fresh start of the engine.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public sealed class DOTweenComponent : MonoBehaviour
    {
        internal static readonly List<Tween> Tweens = new List<Tween>();
        private static DOTweenComponent _instance;
        private static int _bootFrame;

        /// <summary>Registers a new root tween; it first advances on the next frame.</summary>
        internal static void Add(Tween t)
        {
            Ensure();
            t.createdFrame = Time.frameCount;
            Tweens.Add(t);
        }

        internal static void Ensure()
        {
            // A runner made while the engine was being reset was dropped with it: the clock has gone back.
            if (_instance != null && Time.frameCount >= _bootFrame) return;
            Forget();
            var go = new GameObject("[DOTween]");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<DOTweenComponent>();
            _bootFrame = Time.frameCount;
        }

        /// <summary>Drops all tweens (quietly), the runner and DOTween's settings.</summary>
        internal static void Forget()
        {
            foreach (var t in Tweens.ToArray()) t.Deactivate(false);
            Tweens.Clear();
            _instance = null;
            DOTween.ResetDefaults();
        }

        /// <summary>Detaches and destroys the runner; the next tween makes a new one.</summary>
        internal static void Shutdown()
        {
            var old = _instance;
            _instance = null;
            if (old != null) Destroy(old.gameObject);
        }

        private void Update() { Step(false); }

        private void LateUpdate() { Step(true); }

        private void Step(bool late)
        {
            if (!ReferenceEquals(this, _instance)) return;
            float scaled = Time.deltaTime * DOTween.timeScale, unscaled = Time.unscaledDeltaTime * DOTween.timeScale;
            int frame = Time.frameCount;
            foreach (var t in Tweens.ToArray())
            {
                if (!t.active || t.parent != null || t.createdFrame == frame) continue;
                if (t.updateType == UpdateType.Manual || (t.updateType == UpdateType.Late) != late) continue;
                t.Advance(t.independent ? unscaled : scaled);
            }
            Tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(this, _instance)) Forget();
        }
    }
}
