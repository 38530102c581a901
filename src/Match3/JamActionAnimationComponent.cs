using System;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Timeline of the jam spread animation: it hides the covered drop, then redraws the jam
    /// borders, then ends. Each registered action runs at its point of the animation.
    /// </summary>
    public class JamActionAnimationComponent : MonoBehaviour
    {
        private const float HideDropTime = 0.2f;
        private const float CheckBordersTime = 0.4f;
        private const float CompleteTime = 0.6f;

        public Animator animator;

        void OnEnable()
        {
            animator.Play("JamAction", -1, 0f);
        }

        public void RegisterHideDropEvent(Action onHideDrop)
        {
            DOVirtual.DelayedCall(HideDropTime, () => onHideDrop());
        }

        public void RegisterCheckBordersEvent(Action onCheckBorders)
        {
            DOVirtual.DelayedCall(CheckBordersTime, () => onCheckBorders());
        }

        public void RegisterAnimationCompleteEvent(Action onComplete)
        {
            DOVirtual.DelayedCall(CompleteTime, () => onComplete());
        }
    }
}
