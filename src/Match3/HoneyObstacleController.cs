/*
 * Animates honey obstacles, which run from Honey6 down to Honey1 with per-layer effects and audio.
 * Except for Honey1, the square stays locked under a label built from position and type until the
 * animation completes. An animation on a Honey6 arms beeBuffer, and the next animation of another
 * type spawns a bee. When the square holds an Almond drop, Honey1 skips its particle, and Honey1
 * or Honey2 play an "Almond" variant if an Almond target can still be added. Clicks on Honey1 to
 * Honey3 are routed to the container's honey click.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class HoneyObstacleController : ObstacleController
    {
        public GameObject honeyParticlePrefab;
        public GameObject beePrefab;

        /// <summary>
        /// Set by a Honey6 animation and consumed by the next animation of any other type, which
        /// spawns the bee.
        /// </summary>
        bool beeBuffer;
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            SquarePosition position = ((HoneyObstacleModel)obstacleModel).position;
            ObstacleType initialType = obstacleModel.type;
            SquareModel squareModel = position.squareModel;

            // True only when the square holds a drop of type Almond.
            bool almond = squareModel.HasDrop() && squareModel.container.drop.type == DropType.Almond;

            // Equivalent to "not (Honey1 with an almond)": every other case gets the particle.
            if (initialType != ObstacleType.Honey1 || (initialType == ObstacleType.Honey1 && !almond))
            {
                GameObject honeyParticle = TrashMan.spawn(honeyParticlePrefab, transform.position, Quaternion.identity);
                honeyParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
                Animator honeyParticleAnimator = honeyParticle.GetComponent<Animator>();
                honeyParticleAnimator.Play(initialType.ToString(), -1, 0);
                honeyParticleAnimator.Update(0);
            }

            if (initialType == ObstacleType.Honey6)
            {
                beeBuffer = true;
            }
            else if (beeBuffer)
            {
                beeBuffer = false;
                CreateBee();
            }

            // Unlocking passes this same string, so lock and unlock pair up for each layer's
            // animation.
            string lockLabel = position + "HoneyAnimation " + initialType.ToString();
            if (initialType != ObstacleType.Honey1)
            {
                BoardManager.Instance.LockSquare(position, lockLabel);
            }

            base.Animate(() =>
            {
                ObstacleManager.Instance.honeyBordersController.UpdateBordersAt(position);

                nearEnd();
            }, () =>
            {
                startFall();
            }, () =>
            {
                if (initialType != ObstacleType.Honey1)
                {
                    BoardManager.Instance.UnlockSquare(position, lockLabel);
                }
                onComplete();
            });

            // Runs after base.Animate, so the almond state replaces the state the base started.
            if (initialType == ObstacleType.Honey1 || initialType == ObstacleType.Honey2)
            {
                if (TargetManager.Instance.CanAdd(TargetType.Almond) && almond)
                {
                    animator.Play(initialType.ToString() + "Almond", -1, 0);
                    animator.Update(0);
                }
            }

            // Honey6 plays bee audio, Honey5 and Honey4 flower audio, and Honey1 to Honey3 honey
            // audio; other types play nothing.
            switch (initialType)
            {
                case ObstacleType.Honey6:
                    ((HoneyObstacleView)obstacleView).PlayBeeAudio();
                    break;
                case ObstacleType.Honey5:
                    ((HoneyObstacleView)obstacleView).PlayFlower1Audio();
                    break;
                case ObstacleType.Honey4:
                    ((HoneyObstacleView)obstacleView).PlayFlower2Audio();
                    break;
                case ObstacleType.Honey1:
                case ObstacleType.Honey2:
                case ObstacleType.Honey3:
                    ((HoneyObstacleView)obstacleView).PlayHoneyAudio();
                    break;
                default:
                    break;
            }
        }

        void OnMouseDown()
        {
            // The three lowest layers delegate the click animation to the container; higher layers
            // use the base click. Both paths then report the square.
            if (obstacleModel.type == ObstacleType.Honey1 || obstacleModel.type == ObstacleType.Honey2 || obstacleModel.type == ObstacleType.Honey3)
            {
                AnimateContaienrHoneyClick();
            }
            else
            {
                AnimateClick();
            }

            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }

        public void AnimateContaienrHoneyClick()
        {
            Vector3 position = transform.position;
            SquarePosition squarePosition = BoardManager.Instance.RealPositionToSquarePosition(position);
            // Does nothing when no container controller exists at the clicked square.
            ContainerController containerController = ContainerManager.Instance.GetContainerController(squarePosition);

            if (containerController != null)
            {
                containerController.AnimateHoneyClick();
            }
        }

        /// <summary>
        /// Clears the buffer, spawns a bee at this obstacle, resets the bee's "Root" child to its
        /// origin, then moves it under the animation root.
        /// </summary>
        public void CreateBee()
        {
            beeBuffer = false;
            GameObject bee = TrashMan.spawn(beePrefab, transform.position, Quaternion.identity);
            bee.transform.Find("Root").localPosition = Vector3.zero;
            bee.transform.SetParent(BoardManager.Instance.animationsRoot);
        }
    }
}
