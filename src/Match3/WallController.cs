using System;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// View of a wall, lying along the edge between its two squares.
    /// </summary>
    public class WallController : MonoBehaviour
    {
        private const float DestroyDuration = 0.5f;

        public Animator animator;

        public WallModel wallModel;

        /// <summary>
        /// Turns the wall upright for a wall between left and right neighbours.
        /// </summary>
        public void SetModel(WallModel wallModel)
        {
            this.wallModel = wallModel;
            bool vertical = wallModel.primaryPosition.row == wallModel.secondaryPosition.row;
            transform.rotation = Quaternion.Euler(0f, 0f, vertical ? 90f : 0f);
            animator.Play("Idle");
        }

        /// <summary>
        /// Plays the break animation; onBroken runs halfway, onComplete at the end.
        /// </summary>
        public void AnimateDestroy(Action onBroken, Action onComplete)
        {
            string key = AnimationTracker.Instance.RegisterAnimation("WallDestroy");
            animator.Play("Destroy");
            DOVirtual.DelayedCall(DestroyDuration / 2f, () => onBroken());
            DOVirtual.DelayedCall(DestroyDuration, () =>
            {
                AnimationTracker.Instance.UnregisterAnimation(key);
                onComplete();
            });
        }
    }
}
