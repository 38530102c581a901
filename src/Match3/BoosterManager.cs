using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Boosters of a level: the ones picked before the level turn into power-ups on the board at
    /// the level's activation move, and the hammers picked during play are used on a tapped square.
    /// </summary>
    public class BoosterManager : MonoBehaviour
    {
        /// <summary>
        /// Action id hammer use is logged under (as by MetricsManager.SendBoosterUseLog).
        /// </summary>
        private const int HammerUseLogAction = 100014;

        [Inject] private InventoryManager _inventoryManager;

        public static BoosterManager Instance;

        public GameObject hammerHint;
        public GameObject rainbowHammerHint;
        public BoosterItem hammerUIitem;
        public BoosterItem rainbowHammerUIitem;

        private BoosterSelections selectedBoosters = new BoosterSelections();
        private int activationMove;
        private int madeMoves;
        private bool hammerSelected;
        private bool rainbowHammerSelected;

        void Awake()
        {
            Instance = this;
        }

        public void InitLevel(LevelModel levelModel, BoosterSelections selectedBoosters)
        {
            this.selectedBoosters = selectedBoosters;
            activationMove = levelModel.activateBoostersAt;
            madeMoves = 0;
            hammerUIitem.SetType(BoosterType.Hammer);
            rainbowHammerUIitem.SetType(BoosterType.RainbowHammer);
        }

        public int GetBoosterActivationMove()
        {
            return activationMove;
        }

        public bool IsAnyBoosterSelected()
        {
            return selectedBoosters.selections.Count > 0;
        }

        /// <summary>
        /// Sets the picked boosters off once the activation move is made.
        /// </summary>
        public void RegisterMove()
        {
            madeMoves++;
            if (activationMove > 0 && madeMoves == activationMove && IsAnyBoosterSelected())
            {
                StartCoroutine(WaitAndActivateBoosters());
            }
        }

        /// <summary>
        /// Waits for the board to settle, then sets the picked boosters off with input locked.
        /// </summary>
        public IEnumerator WaitAndActivateBoosters()
        {
            while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
            {
                yield return new WaitForSeconds(0.25f);
            }
            StateManager.Instance.LockUserActions();
            ActivateBoosters(StateManager.Instance.UnlockUserActions);
        }

        /// <summary>
        /// Puts the power-ups of the picked boosters on random squares.
        /// </summary>
        public void ActivateBoosters(Action onComplete)
        {
            List<DropType> powerUps = new List<DropType>();
            foreach (BoosterType booster in selectedBoosters.selections)
            {
                switch (booster)
                {
                    case BoosterType.Rainbow:
                        powerUps.Add(DropType.Rainbow);
                        break;
                    case BoosterType.BombAndFirework:
                        powerUps.Add(DropType.Bomb);
                        powerUps.Add(UnityEngine.Random.Range(0, 2) == 0 ? DropType.FireworkHorizontal : DropType.FireworkVertical);
                        break;
                    case BoosterType.DoublePlanes:
                        powerUps.Add(DropType.Plane);
                        powerUps.Add(DropType.Plane);
                        break;
                }
                MetricsManager.Instance.RecordBoosterUse(booster);
            }
            CreatePowerUps(powerUps.ToArray());
            onComplete();
        }

        /// <summary>
        /// Replaces the drops of random plain squares with the given power-ups.
        /// </summary>
        public void CreatePowerUps(DropType[] powerUps)
        {
            List<SquareModel> squares = StateManager.Instance.RandomPowerUpPositions();
            for (int i = 0; i < powerUps.Length && i < squares.Count; i++)
            {
                SquareModel square = squares[i];
                ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(square));
                DropManager.Instance.CreatePowerUp(square.pos, powerUps[i], true, () => { }, () => { });
            }
        }

        /// <summary>
        /// Takes one of each picked booster from the inventory, logged under logActionType.
        /// </summary>
        public void SpendBoosters(int logActionType)
        {
            foreach (BoosterType booster in selectedBoosters.selections)
            {
                _inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int) booster, -1), logActionType);
            }
        }

        /// <summary>
        /// A level started with the double planes booster sends every plane twice.
        /// </summary>
        public bool IsDoublePlaneActive()
        {
            return selectedBoosters.selections.Contains(BoosterType.DoublePlanes);
        }

        public void SetHammerSelection(bool selected)
        {
            hammerSelected = selected;
        }

        public void SetRainbowHammerSelection(bool selected)
        {
            rainbowHammerSelected = selected;
        }

        public bool IsHammerSelected()
        {
            return hammerSelected;
        }

        public bool IsRainbowHammerSelected()
        {
            return rainbowHammerSelected;
        }

        /// <summary>
        /// The hammer hits the square once, whatever the obstacle; a bare drop is collected.
        /// </summary>
        public void UseHammerOn(SquarePosition position)
        {
            PowerUpManager.Instance.HitSquare(position, TriggerSource.Hammer);
            FinishHammer(BoosterType.Hammer);
            hammerSelected = false;
            hammerUIitem.ResetView();
        }

        /// <summary>
        /// The rainbow hammer collects every drop of the colour on the square.
        /// </summary>
        public void UseRainbowHammerOn(SquarePosition position)
        {
            if (position.squareModel.HasDrop())
            {
                DropModel drop = position.squareModel.container.drop;
                foreach (SquareModel square in BoardManager.Instance)
                {
                    if (square.HasDrop() && (square.container.drop == drop || square.container.drop.IsMatch(drop)))
                    {
                        PowerUpManager.Instance.HitSquare(square.pos, TriggerSource.Hammer);
                    }
                }
            }
            FinishHammer(BoosterType.RainbowHammer);
            rainbowHammerSelected = false;
            rainbowHammerUIitem.ResetView();
        }

        public void ShowHammerHint()
        {
            hammerHint.SetActive(true);
        }

        public void HideHammerHint()
        {
            hammerHint.SetActive(false);
        }

        public void ShowRainbowHammerHint()
        {
            rainbowHammerHint.SetActive(true);
        }

        public void HideRainbowHammerHint()
        {
            rainbowHammerHint.SetActive(false);
        }

        public void Clear()
        {
            StopAllCoroutines();
            selectedBoosters = new BoosterSelections();
            hammerSelected = false;
            rainbowHammerSelected = false;
        }

        private void FinishHammer(BoosterType booster)
        {
            _inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int) booster, -1), HammerUseLogAction);
            MetricsManager.Instance.RecordBoosterUse(booster);
            MetricsManager.Instance.SendBoosterUseLog(booster);
            TargetManager.Instance.PushAllCommits();
            GravityManager.Instance.Fill();
            HintManager.Instance.Reset();
        }
    }
}
