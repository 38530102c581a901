/*
 * Plays a black box obstacle's particle effect and base destroy animation, and adds a board-wide
 * sweep when the obstacle's type was BlackBox1 as the animation began. Near the end of the
 * animation, user input, gravity and every spawner are switched off, and a delayed rainbow trigger
 * is queued for each square, further squares later. When the last queued trigger has fired, a
 * half-second tween switches input, gravity and spawners back on. Clicks play the click animation
 * and audio and report the square under the box to PlayerControlManager.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Match3
{
    public class BlackBoxObstacleController : ObstacleController
    {
        public GameObject boxParticlePrefab;
        public override void Animate(Action nearEnd, Action startFall, Action onComplete)
        {
            // Spawns the particle under the board's animation root and starts the state named
            // after the current type at time 0. Update(0) applies that state at once rather than
            // on the animator's next tick.
            GameObject boxParticle = TrashMan.spawn(boxParticlePrefab, transform.position, Quaternion.identity);
            boxParticle.transform.SetParent(BoardManager.Instance.animationsRoot);
            Animator boxParticleAnimator = boxParticle.GetComponent<Animator>();
            boxParticleAnimator.Play(obstacleModel.type.ToString(), -1, 0);
            boxParticleAnimator.Update(0);

            // Captured before base.Animate so the check inside the callback uses the type the box
            // had when it was hit, not whatever the model holds later.
            ObstacleType initialType = obstacleModel.type;
            base.Animate(() =>
            {
                if(initialType == ObstacleType.BlackBox1)
                {
                    SquarePosition position = ((BlackBoxObstacleModel)obstacleModel).position;
                    int completeCount = 0;
                    int squareCount = 0;

                    StateManager.Instance.LockUserActions();
                    GravityManager.Instance.DisableGravity();
                    SpawnManager.Instance.DisableAllSpawners();

                    foreach (SquareModel square in BoardManager.Instance)
                    {
                        // Delay grows with straight-line distance from the box, 0.05 per square: a
                        // square 3 columns and 4 rows away waits 5 × 0.05 = 0.25.
                        float delay = Magnitude(square.pos.col - position.col, square.pos.row - position.row) * 0.05f;
                        // The loop counts every square before any tween callback runs, because the
                        // callbacks fire from DOTween's later updates.
                        squareCount++;

                        DOTween.Sequence().AppendInterval(delay).OnComplete(() =>
                        {
                            PowerUpManager.Instance.TriggerByPowerUp(IdGenerator.Undefined, square.pos, DropType.Rainbow, "ConsumeRainbowRainbow", false);
                            completeCount++;

                            // Only the last callback to finish schedules the restore, so input,
                            // gravity and spawning stay off until the whole sweep is done.
                            if (completeCount == squareCount)
                            {
                                DOTween.Sequence().AppendInterval(0.5f).OnComplete(() =>
                                {
                                    StateManager.Instance.UnlockUserActions();
                                    GravityManager.Instance.EnableGravity();
                                    SpawnManager.Instance.EnableAllSpawners();
                                });
                            }
                        });
                    }
                }

                nearEnd();
            }, startFall, onComplete);
        }

        void OnMouseDown()
        {
            AnimateClick();
            ((BoxObstacleView)obstacleView).PlayClickAudio();
            PlayerControlManager.Instance.OnClick(BoardManager.Instance.RealPositionToSquarePosition(transform.position));
        }

        /// <summary>
        /// Euclidean length of a column/row offset, measured in squares.
        /// </summary>
        public float Magnitude(int col, int row)
        {
            return Mathf.Sqrt(col * col + row * row);
        }
    }
}
