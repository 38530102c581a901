/*
 * Runs the base candle destroy animation and then picks the finishing effect by type. For Candle1
 * it plays a collect animation when a Candle target can still be added; otherwise it plays the
 * first destroy audio. Any other type plays the second destroy audio. AnimateFireworkShake picks a
 * left or right shake from a firework's offset.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class CandleObstacleController : ObstacleController
    {
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            base.Animate(nearEnd, startFall, onComplete);

            // Called after base.Animate, so the collect state replaces whatever state the base
            // started.
            if (obstacleModel.type == ObstacleType.Candle1)
            {
                if (TargetManager.Instance.CanAdd(TargetType.Candle))
                {
                    animator.Play(obstacleModel.type.ToString() + "Collect", -1, 0);
                    animator.Update(0);
                }
                else
                {
                    ((CandleObstacleView)obstacleView).PlayDestroy1Audio();
                }
            }
            else
            {
                ((CandleObstacleView)obstacleView).PlayDestroy2Audio();
            }
        }

        public void AnimateFireworkShake(SquarePosition self, SquarePosition fireworkBasePosition, SquarePosition diffPos)
        {
            PrepareAnimation();

            // A horizontal offset decides the direction by its sign. A purely vertical offset
            // falls back to the side the candle sits on relative to the firework base: a candle 2
            // columns right of the base shakes right. A candle in the base's own column plays no
            // shake.
            if (diffPos.col != 0)
            {
                if (diffPos.col > 0)
                {
                    animator.Play("ShakeRight");
                }
                else
                {
                    animator.Play("ShakeLeft");
                }
            }
            else if (self.col - fireworkBasePosition.col > 0)
            {
                animator.Play("ShakeRight");
            }
            else if (self.col - fireworkBasePosition.col < 0)
            {
                animator.Play("ShakeLeft");
            }
        }
    }
}
