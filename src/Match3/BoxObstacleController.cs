/*
 * Plays a box obstacle's break effect: spawns a particle object under the board's animation root,
 * starts its animator on the state named after the obstacle type, then runs the base animation.
 * Clicks play the click animation and audio and report the square to PlayerControlManager.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class BoxObstacleController : ObstacleController
    {
        public GameObject boxParticlePrefab;
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            GameObject boxParticle = TrashMan.spawn(boxParticlePrefab, transform.position, Quaternion.identity);
            boxParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
            Animator boxParticleAnimator = boxParticle.GetComponent<Animator>();
            boxParticleAnimator.Play(obstacleModel.type.ToString(), -1, 0);
            boxParticleAnimator.Update(0);

            base.Animate(nearEnd, startFall, onComplete);
        }

        void OnMouseDown()
        {
            AnimateClick();
            ((BoxObstacleView)obstacleView).PlayClickAudio();
            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }
    }
}
