/*
 * Plays a chain obstacle's particle effect and base destroy animation. Clicks go through this
 * class's own AnimateClick, which plays the type-named click state and reports the clicked square
 * to PlayerControlManager.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class ChainObstacleController : ObstacleController
    {
        public GameObject chainParticlePrefab;
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            // The particle's animator starts on the state named after the obstacle type; Update(0)
            // applies it immediately.
            GameObject chainParticle = TrashMan.spawn(chainParticlePrefab, transform.position, Quaternion.identity);
            chainParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
            Animator chainParticleAnimator = chainParticle.GetComponent<Animator>();
            chainParticleAnimator.Play(obstacleModel.type.ToString(), -1, 0);
            chainParticleAnimator.Update(0);

            base.Animate(nearEnd, startFall, onComplete);
        }

        void OnMouseDown()
        {
            AnimateClick();
        }

        /// <summary>
        /// Prepares the animator, then restarts the "&lt;type&gt;Click" state from time 0 and
        /// forwards the square under the chain as a click.
        /// </summary>
        public void AnimateClick()
        {
            PrepareAnimation();

            animator.Play(obstacleModel.type.ToString() + "Click", -1, 0);
            animator.Update(0);

            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }
    }
}
