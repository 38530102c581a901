// Stand-in for DOTween Pro's DOTweenAnimation: a component that builds one tween from its serialized settings when
// it wakes (none when animationType is None) and plays it backwards on request.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Only these six types exist in this stub; DOTween Pro's DOTweenAnimation also has
        /// rotation, punch, shake and other types.
        /// </summary>
        public enum AnimationType { None, Move, LocalMove, Scale, Color, Fade }

        public AnimationType animationType = AnimationType.None;
        public Component target;
        public float delay, duration = 1f, endValueFloat;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative, isIndependentUpdate, autoPlay = true, autoKill = true;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;
        [NonSerialized] public Tween tween;

        private void Awake() { CreateTween(); }

        /// <summary>Builds the tween from the settings, replacing any earlier one.</summary>
        public void CreateTween()
        {
            tween?.Kill();
            if (animationType == AnimationType.None) return;
            var c = target != null ? target : this;
            Graphic g = c.GetComponent<Graphic>();
            // Color and Fade here act only on a Graphic (Fade also on a CanvasGroup) and otherwise
            // make no tween, unlike the real component, which also handles renderers.
            tween = animationType switch
            {
                AnimationType.Move => c.transform.DOMove(endValueV3, duration),
                AnimationType.LocalMove => DOTween.To(() => c.transform.localPosition, x => c.transform.localPosition = x, endValueV3, duration).SetTarget(c.transform),
                AnimationType.Scale => c.transform.DOScale(endValueV3, duration),
                AnimationType.Color => g != null ? g.DOColor(endValueColor, duration) : null,
                AnimationType.Fade => c.GetComponent<CanvasGroup>() is CanvasGroup cg ? cg.DOFade(endValueFloat, duration) : g != null ? g.DOFade(endValueFloat, duration) : null,
                _ => null
            };
            if (tween == null) return;
            var made = tween.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType).SetRelative(isRelative).SetUpdate(isIndependentUpdate).SetAutoKill(autoKill);
            made.OnKill(() => { if (tween == made) tween = null; });
            if (!autoPlay) made.Pause();
        }

        public void DOPlayBackwards() { tween?.PlayBackwards(); }
        public void DOComplete() { tween?.Complete(); }
        public void DOKill() { tween?.Kill(); }

        private void OnDestroy() { tween?.Kill(); }
    }
}
