/*
 * Runs two migration steps in sequence and calls success only when both report success; the second
 * step runs even if the first one failed. UnlockAreaRoutine adds an area number to Unlock.Area for
 * each critical quest already completed. PaymentRoutine copies TotalPayment from common data to
 * payment data and imports waiting orders from the persisted file "XML/waitingOrders". It marks
 * the starter package as bought when anything was paid, then syncs payment data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FluxCore.DataGenerator;
using Zenject;

namespace ManorCafe.VersionPatch
{
    public class VersionPatch_1_2_0 : VersionPatchBase
    {
        [Inject]
        private VersionUpdater _versionUpdater;
        private readonly Version _version;
        /// <summary>
        /// Maps quest id to area number; two quests map to each of areas 1, 2 and 3, and completing
        /// either one unlocks that area.
        /// </summary>
        private readonly Dictionary<string, int> _criticalQuests;

        /// <summary>
        /// Status values are stored as ints through the cast in PaymentRoutine, so member order
        /// fixes the stored numbers, from NotInitialized at 0 to Success at 4.
        /// </summary>
        private enum OrderStatus
        {
            NotInitialized,
            Started,
            Validating,
            Failed,
            Success
        }

        /// <summary>
        /// Shape of each entry in the persisted waiting-orders file.
        /// </summary>
        private struct OrderInfo
        {
            public OrderStatus status;
            public int orderId;
        }

        public VersionPatch_1_2_0()
        {
            _version = new Version("1.2.0");

            _criticalQuests = new Dictionary<string, int>();
            _criticalQuests.Add("29", 1);
            _criticalQuests.Add("40", 1);
            _criticalQuests.Add("41", 2);
            _criticalQuests.Add("73", 2);
            _criticalQuests.Add("80", 3);
            _criticalQuests.Add("155", 3);
        }

        public override Version PatchVersion
        {
            get { return _version; }
        }

        public override IEnumerator UpdateRoutine(Action success)
        {
            bool isUnlockSuccess = false;
            bool isPaymentSuccess = false;

            // Each step reports through its own flag; a step that fails leaves its flag false.
            yield return UnlockAreaRoutine(() => { isUnlockSuccess = true; });
            yield return PaymentRoutine(() => { isPaymentSuccess = true; });

            if (isUnlockSuccess && isPaymentSuccess)
            {
                success();
            }
        }

        private IEnumerator UnlockAreaRoutine(Action success)
        {
            try
            {
                var questsData = _versionUpdater.GetData<FluxQuestsData>("Quests");
                var unlockData = _versionUpdater.GetData<FluxUnlockData>("Unlock");

                foreach (var volumeReq in _criticalQuests)
                {
                    // The Contains check keeps Area free of duplicates; completing both "41" and
                    // "73" adds 2 only once.
                    if (questsData.CompletedQuests.ContainsKey(volumeReq.Key) &&
                        !unlockData.Area.Contains(volumeReq.Value))
                    {
                        unlockData.Area.Add(volumeReq.Value);
                    }
                }

                _versionUpdater.SyncData("Unlock", unlockData);

                LogManager.sendLogEvent("VersionUpdater.VersionPatch_1_2_0_UnlockArea success");
            }
            catch (Exception ex)
            {
                LogManager.sendLogErrorEvent("VersionUpdater.VersionPatch_1_2_0_UnlockArea: " + ex.Message);
                yield break;
            }

            success();
        }

        private IEnumerator PaymentRoutine(Action success)
        {
            try
            {
                var commonData = _versionUpdater.GetData<FluxCommonData>("Common");
                var paymentData = _versionUpdater.GetData<FluxPaymentData>("Payment");

                // Read old order data
                var orderInfos = JsonSupport.LoadFromPersistent<Dictionary<int, OrderInfo>>("XML/waitingOrders");

                // Overwrites the payment total with the common data's value; common data itself is
                // not synced.
                paymentData.TotalPayment = commonData.TotalPayment;

                foreach (var order in orderInfos)
                {
                    var paymentWaitingOrderData = new FluxPaymentWaitingOrderData(order.Value.orderId, (int)order.Value.status);
                    // The file's int order keys are stored under their string form.
                    paymentData.PaymentWaitingOrders.Add(order.Key.ToString(), paymentWaitingOrderData);
                }

                // Any positive total counts as a starter pack purchase and sets its buy count to 1
                // rather than incrementing it.
                var isStarterPack = paymentData.TotalPayment > 0;

                if (isStarterPack)
                {
                    paymentData.PackageBuyCounts["starter"] = 1;
                }

                _versionUpdater.SyncData("Payment", paymentData);

                LogManager.sendLogEvent("VersionUpdater.VersionPatch_1_2_0_Payment success");
            }
            catch (Exception ex)
            {
                LogManager.sendLogErrorEvent("VersionUpdater.VersionPatch_1_2_0_Payment: " + ex.Message);
                yield break;
            }

            success();
        }
    }
}
