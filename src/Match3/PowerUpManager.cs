using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Sets off power-ups: a firework clears its row or column, a bomb the squares within two
    /// steps, a plane its four neighbours and the square that scores best as its target, and a
    /// rainbow every drop of the most common colour. A plane swapped with another power-up takes
    /// it along. Power-ups caught in the blast go off too; the board refills afterwards.
    /// </summary>
    public class PowerUpManager : MonoBehaviour
    {
        private const float BlastDelay = 0.2f;

        public static PowerUpManager Instance;

        public PowerUpAnimationHelper powerUpAnimationHelper;
        public readonly PlaneConsumer planeConsumer = new PlaneConsumer();
        public readonly FireworkConsumer fireworkConsumer = new FireworkConsumer();
        public readonly BombConsumer bombConsumer = new BombConsumer();

        void Awake()
        {
            Instance = this;
        }

        public bool IsPowerUp(DropModel drop)
        {
            return GetPowerUpPriority(drop.type) > 0;
        }

        /// <summary>
        /// Strength of a power-up, 0 for other drops.
        /// </summary>
        public int GetPowerUpPriority(DropType dropType)
        {
            switch (dropType)
            {
                case DropType.Rainbow:
                    return 4;
                case DropType.Bomb:
                    return 3;
                case DropType.Plane:
                    return 2;
                case DropType.FireworkHorizontal:
                case DropType.FireworkVertical:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Sets off the power-up on the square after a short, tracked blast animation.
        /// </summary>
        public void UsePowerUp(SquarePosition position)
        {
            if (position.squareModel.HasDrop() && IsPowerUp(position.squareModel.container.drop))
            {
                StartCoroutine(Blast(position));
            }
        }

        /// <summary>
        /// Two swapped power-ups: a plane takes the other one along (a firework or bomb goes off
        /// where the plane lands, two planes send out more), other pairs go off one by one.
        /// </summary>
        public void UseCombo(SquarePosition position, SquarePosition target)
        {
            if (target.squareModel.container.drop.type == DropType.Plane)
            {
                SquarePosition plane = target;
                target = position;
                position = plane;
            }

            DropType planeType = position.squareModel.container.drop.type;
            DropType otherType = target.squareModel.container.drop.type;
            if (planeType != DropType.Plane || otherType == DropType.Rainbow)
            {
                UsePowerUp(position);
                UsePowerUp(target);
                return;
            }

            DropManager.Instance.DestroyDrop(position);
            DropManager.Instance.DestroyDrop(target);
            if (otherType == DropType.Plane)
            {
                planeConsumer.ConsumePlanePlane(position, target, target);
            }
            else if (otherType == DropType.Bomb)
            {
                planeConsumer.ConsumePlaneBomb(position, target, target);
            }
            else
            {
                planeConsumer.ConsumePlaneFirework(position, target, otherType, target);
            }
        }

        /// <summary>
        /// Hits one square: whatever lies on it takes the hit (see TriggerRouter), or else its
        /// drop is collected (a power-up there goes off). Locked squares are left alone.
        /// </summary>
        public void HitSquare(SquarePosition position, TriggerSource source)
        {
            if (BoardManager.Instance.ValidatePosition(position) && !BoardManager.Instance.IsLocked(position))
            {
                Hit(position, source);
            }
        }

        /// <summary>
        /// A hit from a wave over the board (a black box's rainbow wave), counted at once.
        /// </summary>
        public void TriggerByPowerUp(int sourceId, SquarePosition position, DropType sourceType, string animationName, bool animate)
        {
            HitSquare(position, TriggerSource.PowerUp);
            TargetManager.Instance.PushAllCommits();
        }

        /// <summary>
        /// A plane's hit on a square of its blast or on its target, which the plane keeps locked
        /// until then; the hit is counted at once, and the board fills again after a landing.
        /// </summary>
        public void TriggerByPlane(int burstId, SquarePosition position, DropType sourceType, bool isTarget = false)
        {
            if (BoardManager.Instance.ValidatePosition(position))
            {
                Hit(position, TriggerSource.PowerUp);
                TargetManager.Instance.PushAllCommits();
            }
            if (isTarget)
            {
                GravityManager.Instance.Fill();
            }
        }

        public void Clear()
        {
            StopAllCoroutines();
            planeConsumer.Clear();
        }

        private void Hit(SquarePosition position, TriggerSource source)
        {
            bool covered = position.squareModel.HasObstacle();
            TriggerRouter.Trigger(position, source);
            if (!covered && position.squareModel.HasDrop())
            {
                if (IsPowerUp(position.squareModel.container.drop))
                {
                    UsePowerUp(position);
                }
                else
                {
                    DropManager.Instance.DestroyDrop(position);
                }
            }
        }

        private IEnumerator Blast(SquarePosition position)
        {
            DropType dropType = position.squareModel.container.drop.type;
            string key = AnimationTracker.Instance.RegisterAnimation(position + " " + dropType);
            BoardManager.Instance.LockSquare(position, key);
            yield return new WaitForSeconds(BlastDelay);

            BoardManager.Instance.UnlockSquare(position, key);
            DropType rainbowColour = dropType == DropType.Rainbow ? GetMostCommonColour() : DropType.None;
            DropManager.Instance.DestroyDrop(position);
            MetricsManager.Instance.RecordPowerUpUse(dropType);
            switch (dropType)
            {
                case DropType.Plane:
                    planeConsumer.ConsumePlane(position);
                    break;
                case DropType.Bomb:
                    bombConsumer.ConsumeBomb(position);
                    break;
                case DropType.Rainbow:
                    foreach (SquareModel square in BoardManager.Instance)
                    {
                        if (square.HasDrop() && square.container.drop.type == rainbowColour)
                        {
                            HitSquare(square.pos, TriggerSource.PowerUp);
                        }
                    }
                    WallManager.Instance.TriggerBaseWallPositions(position);
                    break;
                default:
                    fireworkConsumer.ConsumeFireworkPowerUp(position, dropType, false, false);
                    break;
            }

            AnimationTracker.Instance.UnregisterAnimation(key);
            TargetManager.Instance.PushAllCommits();
            GravityManager.Instance.Fill();
        }

        private static DropType GetMostCommonColour()
        {
            Dictionary<DropType, int> counts = new Dictionary<DropType, int>();
            DropType best = DropType.None;
            foreach (SquareModel square in BoardManager.Instance)
            {
                if (square.HasDrop() && square.container.drop.isMatchable)
                {
                    DropType colour = square.container.drop.type;
                    counts[colour] = counts.ContainsKey(colour) ? counts[colour] + 1 : 1;
                    if (best == DropType.None || counts[colour] > counts[best])
                    {
                        best = colour;
                    }
                }
            }
            return best;
        }
    }
}
