/*
 * Drives a bowl obstacle that can close itself again, turning a Bowl1 back into a Bowl2. Animate
 * arms a waiting state when the bowl being hit is a Bowl2. RegisterMove then starts a timer that
 * ends in CloseBowl, but only on a frame after the one that armed it. A second move while the
 * cooldown timer is still pending cancels that timer and starts a short fixed one instead.
 * CloseBowl plays the closing animation and swaps a new Bowl2 model into both the container and
 * ObstacleManager.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class BowlObstacleController : ObstacleController
    {
        public GameObject bowlParticlePrefab;

        /// <summary>
        /// Non-null while the cooldown timer is pending; RegisterMove uses this to choose which
        /// timer to start.
        /// </summary>
        Coroutine timerCoroutine;
        /// <summary>
        /// Frame on which waiting was armed; moves registered on that same frame are ignored.
        /// </summary>
        int waitingStartFrame;
        bool waiting = true;
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            if(obstacleModel.type == ObstacleType.Bowl2)
            {
                waiting = true;
                waitingStartFrame = Time.frameCount;
            }
            else
            {
                waiting = false;
            }

            GameObject bowlParticle = TrashMan.spawn(bowlParticlePrefab, transform.position, Quaternion.identity);
            bowlParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
            Animator bowlParticleAnimator = bowlParticle.GetComponent<Animator>();
            bowlParticleAnimator.Play(obstacleModel.type.ToString(), -1, 0);
            bowlParticleAnimator.Update(0);

            base.Animate(nearEnd, startFall, onComplete);
        }

        public void RegisterMove()
        {
            if (obstacleModel.type == ObstacleType.Bowl1)
            {
                if (waiting)
                {
                    // Skips the move that arrives in the same frame as the hit that armed waiting.
                    if (waitingStartFrame != Time.frameCount)
                    {
                        // Cancels any pending timer, so at most one close is scheduled at a time.
                        StopAllCoroutines();

                        if (timerCoroutine == null)
                        {
                            timerCoroutine = StartCoroutine(StartCooldownTimer());
                        }
                        else
                        {
                            // The cooldown was just stopped, so its handle is dropped and the
                            // shorter move timer takes over.
                            timerCoroutine = null;
                            StartCoroutine(StartMoveTimer());
                        }
                    }
                }
                else
                {
                    // Not waiting yet: arms now, and the next move on a later frame starts a
                    // timer.
                    waiting = true;
                    waitingStartFrame = Time.frameCount;
                }
            }
            else
            {
                // Any type other than Bowl1 drops the waiting state.
                waiting = false;
            }
        }

        IEnumerator StartMoveTimer()
        {
            // Waits between 0.25 and 0.35.
            yield return new WaitForSeconds(0.25f + UnityEngine.Random.Range(0f, 0.1f));

            CloseBowl();
        }

        IEnumerator StartCooldownTimer()
        {
            // Polls every 0.1 until AnimationTracker reports no registered animations, then adds a
            // random wait of up to 0.1.
            while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
            {
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.1f));
            // Cleared before closing so the next RegisterMove starts a fresh cooldown instead of
            // the move timer.
            timerCoroutine = null;

            CloseBowl();
        }

        void CloseBowl()
        {
            waiting = false;
            if (obstacleModel.type == ObstacleType.Bowl1)
            {
                SquarePosition position = ((BowlObstacleModel)obstacleModel).position;
                ContainerController container = ContainerManager.Instance.GetContainerController(position.squareModel);
                // Closes only if this model is still held by the container at its square;
                // otherwise only the waiting flag is cleared.
                if (container != null && container.obstacleControllers.ContainsKey(obstacleModel))
                {
                    animator.Play(obstacleModel.type.ToString() + "OpenToClosed", -1, 0);
                    animator.Update(0);

                    ObstacleModel bowl2 = ObstacleModelFactory.Create(ObstacleType.Bowl2, SquarePosition.Self);
                    container.obstacleControllers[obstacleModel].SetModel(bowl2);
                    container.containerView.UpdateView();

                    // Registers the new Bowl2 with ObstacleManager at the same position as the
                    // bowl it replaces.
                    ObstacleManager.Instance.ReplaceObstacle(position, bowl2);
                }
            }
        }
        void OnMouseDown()
        {
            AnimateClick();
            ((BowlObstacleView)obstacleView).PlayClickAudio();
            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }
    }
}
