using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Turns the player's taps and swipes into moves: a swap that makes a match (or moves a
    /// power-up) costs a move and is resolved, any other swap is undone; a double tap sets off a
    /// power-up. Running tutorials decide which actions are allowed.
    /// </summary>
    public class PlayerControlManager : MonoBehaviour
    {
        public static PlayerControlManager Instance;

        private SquarePosition selectedPosition;
        private bool active;

        void Awake()
        {
            Instance = this;
        }

        public void Init()
        {
            active = true;
            selectedPosition = null;
        }

        /// <summary>
        /// A tap uses a picked debug tool or a selected hammer on the square, swaps with a selected
        /// neighbour, sets off the selected square as a double tap, or selects the square.
        /// </summary>
        public void OnClick(SquarePosition position)
        {
            if (!CanAct() || !Match3TutorialManager.Instance.IsClickActionAllowed(position))
            {
                return;
            }

            if (BoardManager.Instance.hammerColliders)
            {
                DebugManager.Instance.ApplyAction(position);
            }
            else if (BoosterManager.Instance.IsHammerSelected())
            {
                BoosterManager.Instance.UseHammerOn(position);
            }
            else if (BoosterManager.Instance.IsRainbowHammerSelected())
            {
                BoosterManager.Instance.UseRainbowHammerOn(position);
            }
            else if (selectedPosition != null && position.SingleDistanceTo(selectedPosition) == 1)
            {
                OnSwap(selectedPosition, position - selectedPosition);
                return;
            }
            else if (position.Equals(selectedPosition))
            {
                selectedPosition = null;
                OnDoubleClick(position);
                return;
            }
            else
            {
                selectedPosition = position;
                return;
            }
            Match3TutorialManager.Instance.OnBoardClickAction();
        }

        /// <summary>
        /// Swaps the drop at position with the one at position + direction.
        /// </summary>
        public void OnSwap(SquarePosition position, SquarePosition direction)
        {
            SquarePosition target = position + direction;
            selectedPosition = null;
            if (!CanAct() || !CanSwap(position) || !CanSwap(target) ||
                WallManager.Instance.IsWallBlockingBetween(position, target) ||
                !Match3TutorialManager.Instance.IsSwapActionAllowed(position, target))
            {
                return;
            }

            SwapDrops(position, target);
            bool positionPowerUp = PowerUpManager.Instance.IsPowerUp(position.squareModel.container.drop);
            bool targetPowerUp = PowerUpManager.Instance.IsPowerUp(target.squareModel.container.drop);
            bool powerUpMove = positionPowerUp || targetPowerUp;
            List<SquarePosition> matchPositions = new List<SquarePosition>();
            if (!powerUpMove && MatchManager.Instance.FindMatch(position, matchPositions) == null &&
                MatchManager.Instance.FindMatch(target, matchPositions) == null)
            {
                SwapDrops(position, target);
                return;
            }

            // The swap plays while the move resolves, so what waits for the board to settle
            // (the jam's spread) comes after it.
            string key = AnimationTracker.Instance.RegisterAnimation(position + " Swap");
            LimitManager.Instance.TriggerMove();
            if (powerUpMove)
            {
                MetricsManager.Instance.RecordComboUse();
                if (positionPowerUp && targetPowerUp)
                {
                    PowerUpManager.Instance.UseCombo(position, target);
                }
                else
                {
                    PowerUpManager.Instance.UsePowerUp(position);
                    PowerUpManager.Instance.UsePowerUp(target);
                }
            }
            else
            {
                CollectMatch(position);
                CollectMatch(target);
                TargetManager.Instance.PushAllCommits();
                GravityManager.Instance.Fill();
            }
            AnimationTracker.Instance.UnregisterAnimation(key);
            HintManager.Instance.Reset();
            Match3TutorialManager.Instance.OnBoardSwapAction();
        }

        public void OnDoubleClick(SquarePosition position)
        {
            if (!CanAct() || !position.squareModel.HasDrop() || !PowerUpManager.Instance.IsPowerUp(position.squareModel.container.drop) ||
                !Match3TutorialManager.Instance.IsDoubleClickActionAllowed(position))
            {
                return;
            }

            LimitManager.Instance.TriggerMove();
            PowerUpManager.Instance.UsePowerUp(position);
            HintManager.Instance.Reset();
            Match3TutorialManager.Instance.OnBoardDoubleClickAction();
        }

        public void CancelSelection()
        {
            selectedPosition = null;
        }

        public void Clear()
        {
            active = false;
            selectedPosition = null;
        }

        private bool CanAct()
        {
            return active && !StateManager.Instance.IsUserActionsLocked() && LimitManager.Instance.CanMove();
        }

        private static bool CanSwap(SquarePosition position)
        {
            return BoardManager.Instance.ValidatePosition(position) && !BoardManager.Instance.IsLocked(position) &&
                   position.squareModel.IsSwapable() && position.squareModel.HasDrop();
        }

        private static void SwapDrops(SquarePosition a, SquarePosition b)
        {
            ContainerModel containerA = a.squareModel.container;
            ContainerModel containerB = b.squareModel.container;
            a.squareModel.container = containerB;
            b.squareModel.container = containerA;
            ContainerController controllerA = ContainerManager.Instance.GetContainerController(a);
            ContainerController controllerB = ContainerManager.Instance.GetContainerController(b);
            Vector3 positionA = controllerA.transform.position;
            controllerA.transform.position = controllerB.transform.position;
            controllerB.transform.position = positionA;
        }

        /// <summary>
        /// Collects the match through the square: matched squares take a merge hit, what lies next
        /// to them a neighbour hit (not through walls), and a big shape leaves its power-up on the
        /// square. Says whether there was a match.
        /// </summary>
        public static bool CollectMatch(SquarePosition position)
        {
            List<SquarePosition> matchPositions = new List<SquarePosition>();
            MatchTemplate template = MatchManager.Instance.FindMatch(position, matchPositions);
            if (template == null)
            {
                return false;
            }

            DropType dropType = position.squareModel.container.drop.type;
            foreach (SquarePosition matched in matchPositions)
            {
                PowerUpManager.Instance.HitSquare(matched, TriggerSource.Merge);
                TriggerRouter.TriggerAround(matched, TriggerSource.Neighbor, dropType);
            }

            if (template.GetPowerUpType() != DropType.None && !position.squareModel.HasDrop())
            {
                DropManager.Instance.CreatePowerUp(position, template.GetPowerUpType(), true, () =>
                {
                    MetricsManager.Instance.RecordCreatedPowerUp();
                    StateManager.Instance.RegisterOrangeEventMerge(position, template.GetPowerUpType());
                }, () => { });
            }
            return true;
        }
    }
}
