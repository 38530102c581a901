/*
 * Coconut counterpart of the box controller: destroying it spawns a type-named particle effect
 * under the board's animation root before the base animation runs. Clicks play the click animation
 * and audio and report the square to PlayerControlManager.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class CoconutObstacleController : ObstacleController
    {
        public GameObject coconutParticlePrefab;

        void OnMouseDown()
        {
            AnimateClick();
            ((CoconutObstacleView)obstacleView).PlayClickAudio();
            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            GameObject coconutParticle = TrashMan.spawn(coconutParticlePrefab, transform.position, Quaternion.identity);
            coconutParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
            Animator coconutParticleAnimator = coconutParticle.GetComponent<Animator>();
            coconutParticleAnimator.Play(obstacleModel.type.ToString(), -1, 0);
            coconutParticleAnimator.Update(0);

            base.Animate(nearEnd, startFall, onComplete);
        }
    }
}
