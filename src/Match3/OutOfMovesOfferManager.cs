/*
 * Loads the out-of-moves offer collection during preload, marks the manager ready, and then picks
 * and sells those offers. GetOfferInfo filters offers by the player's level and test group and
 * picks one by its order. PurchaseOffer checks the coin balance and schedules the purchase. After
 * a short delay, the purchase takes the coins, adds moves and power-ups, records the extra-move
 * purchase in MetricsManager and resumes the level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using UnityEngine;
using Zenject;

namespace Match3
{
    public sealed class OutOfMovesOfferManager : ZenjectBaseManager<OutOfMovesOfferManager>
    {
        [Inject] private InventoryManager _inventoryManager;
        [Inject] private FluxManager _fluxManager;
        [Inject] MockScoreManager _mockScoreManager;

        /// <summary>
        /// Filled by the ReadCollection callback in PreloadAssets and read by GetOfferInfo, so
        /// offers are only available once preload has delivered the collection.
        /// </summary>
        OutOfMovesOfferCollection offers;

        const string collectionPath = "OutOfMovesOffers";

        protected override IEnumerator PreloadAssets()
        {
            base.ReadCollection<OutOfMovesOfferCollection>(collectionPath, (collection) => { offers = collection; });
            yield return base.WaitForAssets();
        }

        protected override IEnumerator InitializeManager()
        {
            SetManagerReady();
            yield break;
        }

        /// <summary>
        /// Returns the proper out of moves offer.
        /// </summary>
        /// <param name="offerIndex">Offer Index.</param>
        public OutOfMovesOfferInfo GetOfferInfo(int offerIndex)
        {
            string testGroup = _fluxManager.getTestGroup();

            // Only offers with minLevel at or below the player's level qualify; an offer with
            // minLevel 10 is skipped at level 9.
            List<OutOfMovesOfferInfo> candidates = offers.OutOfMovesOffers.FindAll((OutOfMovesOfferInfo o) => o.minLevel <= _mockScoreManager.GetLevel());
            List<OutOfMovesOfferInfo> filteredCandidates = new List<OutOfMovesOfferInfo>();
            foreach (OutOfMovesOfferInfo candidate in candidates)
            {
                // An offer is kept for a player of test group A, B or C only if its flag for that
                // group is set; a player in no such group gets every offer.
                if (testGroup == "A" && candidate.testGroupA)
                {
                    filteredCandidates.Add(candidate);
                }
                else if (testGroup == "B" && candidate.testGroupB)
                {
                    filteredCandidates.Add(candidate);
                }
                else if (testGroup == "C" && candidate.testGroupC)
                {
                    filteredCandidates.Add(candidate);
                }
                else if (testGroup != "A" && testGroup != "B" && testGroup != "C")
                    filteredCandidates.Add(candidate);
            }

            // An exact order match wins. Otherwise the filtered offer with the highest order is
            // used: with orders 1, 2 and 3 and offerIndex 5, the order-3 offer is returned.
            OutOfMovesOfferInfo offerInfo = filteredCandidates.Find((OutOfMovesOfferInfo o) => o.order == offerIndex);

            if (offerInfo == null)
            {
                filteredCandidates.Sort((OutOfMovesOfferInfo o1, OutOfMovesOfferInfo o2) => o1.order.CompareTo(o2.order));
                offerInfo = filteredCandidates.Last();
            }

            return offerInfo;
        }

        /// <summary>
        /// Purchases the offer.
        /// </summary>
        /// <returns><c>true</c>, if offer was purchased, <c>false</c> otherwise.</returns>
        /// <param name="offerInfo">Offer Info.</param>
        public bool PurchaseOffer(OutOfMovesOfferInfo offerInfo)
        {
            // A balance equal to the price is enough. The method returns true as soon as the
            // coroutine starts, and the coins are taken only after the delay in
            // WaitAndCompletePurchase.
            if (_inventoryManager.GetValue(ExchangeType.Requirement, ScoreType.Coin) >= offerInfo.coinPrice)
            {
                StartCoroutine(WaitAndCompletePurchase(offerInfo));

                return true;
            }

            return false;
        }

        IEnumerator WaitAndCompletePurchase(OutOfMovesOfferInfo offerInfo)
        {
            yield return new WaitForSeconds(0.6f);

            // The log extras are built here, before RecordExtraMoveBuy runs below, so they hold
            // the extra-move count from before this purchase.
            _inventoryManager.Process(new ExchangeData(ExchangeType.Requirement, (int)ScoreType.Coin, -offerInfo.coinPrice), 100009, offerInfo.id, MetricsManager.Instance.GenerateLogExtras());

            List<DropType> powerUps = new List<DropType>();
            for (int i = 0; i < offerInfo.planeAmount; i++)
            {
                powerUps.Add(DropType.Plane);
            }
            for (int i = 0; i < offerInfo.bombAmount; i++)
            {
                powerUps.Add(DropType.Bomb);
            }
            for (int i = 0; i < offerInfo.rainbowAmount; i++)
            {
                powerUps.Add(DropType.Rainbow);
            }
            for (int i = 0; i < offerInfo.fireworkAmount; i++)
            {
                // Random.Range with int bounds excludes the upper bound, so each firework is
                // horizontal or vertical with even odds.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    powerUps.Add(DropType.FireworkHorizontal);
                }
                else
                {
                    powerUps.Add(DropType.FireworkVertical);
                }
            }

            // Moves and power-ups are granted before ContinueLevel, and the hint state and any
            // current selection are reset afterwards.
            LimitManager.Instance.AddMove(offerInfo.moveAmount);
            MetricsManager.Instance.RecordExtraMoveBuy();
            LimitManager.Instance.moveLimitView.Shake();
            BoosterManager.Instance.CreatePowerUps(powerUps.ToArray());

            StateManager.Instance.ContinueLevel();
            HintManager.Instance.Reset();
            PlayerControlManager.Instance.CancelSelection();
        }
    }
}
