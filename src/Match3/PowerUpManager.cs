using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Sets off power-ups: a firework clears its row or column, a bomb the squares within two
    /// steps, a plane its four neighbours and one random square, and a rainbow every drop of the
    /// most common colour. Power-ups caught in the blast go off too; the board refills afterwards.
    /// </summary>
    public class PowerUpManager : MonoBehaviour
    {
        private const float BlastDelay = 0.2f;

        public static PowerUpManager Instance;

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
        /// Hits one square: its top obstacle takes the hit, or else its drop is collected (a
        /// power-up there goes off).
        /// </summary>
        public void HitSquare(SquarePosition position, TriggerSource source)
        {
            if (!BoardManager.Instance.ValidatePosition(position) || BoardManager.Instance.IsLocked(position))
            {
                return;
            }

            if (ObstacleManager.Instance.DecreaseObstacleDurability(position, source, IdGenerator.Undefined) == TriggerResult.Pass &&
                position.squareModel.HasDrop())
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

        public void Clear()
        {
            StopAllCoroutines();
        }

        private IEnumerator Blast(SquarePosition position)
        {
            DropType dropType = position.squareModel.container.drop.type;
            string key = AnimationTracker.Instance.RegisterAnimation(position + " " + dropType);
            BoardManager.Instance.LockSquare(position, key);
            yield return new WaitForSeconds(BlastDelay);

            BoardManager.Instance.UnlockSquare(position, key);
            List<SquarePosition> targets = GetBlastPositions(position, dropType);
            DropManager.Instance.DestroyDrop(position);
            MetricsManager.Instance.RecordPowerUpUse(dropType);
            foreach (SquarePosition target in targets)
            {
                HitSquare(target, TriggerSource.PowerUp);
            }
            WallManager.Instance.TriggerBaseWallPositions(position);

            AnimationTracker.Instance.UnregisterAnimation(key);
            TargetManager.Instance.PushAllCommits();
            GravityManager.Instance.Fill();
        }

        private static List<SquarePosition> GetBlastPositions(SquarePosition position, DropType dropType)
        {
            List<SquarePosition> positions = new List<SquarePosition>();
            DropType rainbowColour = dropType == DropType.Rainbow ? GetMostCommonColour() : DropType.None;
            foreach (SquareModel square in BoardManager.Instance)
            {
                SquarePosition pos = square.pos;
                int dx = Mathf.Abs(pos.col - position.col);
                int dy = Mathf.Abs(pos.row - position.row);
                bool hit;
                switch (dropType)
                {
                    case DropType.FireworkHorizontal:
                        hit = dy == 0;
                        break;
                    case DropType.FireworkVertical:
                        hit = dx == 0;
                        break;
                    case DropType.Bomb:
                        hit = dx <= 2 && dy <= 2;
                        break;
                    case DropType.Plane:
                        hit = dx + dy == 1;
                        break;
                    default:
                        hit = square.HasDrop() && square.container.drop.type == rainbowColour;
                        break;
                }
                if (hit && !pos.Equals(position))
                {
                    positions.Add(pos);
                }
            }

            if (dropType == DropType.Plane)
            {
                List<SquarePosition> others = new List<SquarePosition>();
                foreach (SquareModel square in BoardManager.Instance)
                {
                    if (square.HasDrop() && !positions.Contains(square.pos) && !square.pos.Equals(position))
                    {
                        others.Add(square.pos);
                    }
                }
                if (others.Count > 0)
                {
                    positions.Add(others[Random.Range(0, others.Count)]);
                }
            }
            return positions;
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
