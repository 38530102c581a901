/*
 * Runs the shop's in-app purchases. It waits for the data, Flux and configuration managers, then
 * reads the package list from the Flux "Packages" setting. BuyPackage hands the purchase to the
 * store with two callbacks. On success the receipt is validated, the package is given, the
 * "Payment" record is updated with the total, last time and per-package count and saved, and a
 * success signal fires. On failure or an invalid receipt, the event is logged and a fail signal
 * fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using Core.Model;
using FluxCore.Adaptors;
using FluxCore.DataGenerator;
using IapVerification;
using Newtonsoft.Json;
using UnityEngine.Purchasing;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// The shop's packages (the server's "Packages" setting) and their purchase: the store takes
    /// the payment, the receipt is checked, the contents are given and the player's payment record
    /// ("Payment" section) grows. Success and failure are told by signal. Purchases can be
    /// switched off by the "InAppPayment.Disabled" setting.
    /// </summary>
    public class FluxPaymentManager : ZenjectBaseManager<FluxPaymentManager>
    {
        private const string DataKey = "Payment";

        [Inject] private DataManager _dataManager;
        [Inject] private FluxManager _fluxManager;
        [Inject] private GameConfigurationManager _configurationManager;
        [Inject] private IPaymentHandler _paymentHandler;
        [Inject] private PaymentListener _paymentListener;
        [Inject] private SignalBus _signalBus;

        /// <summary>
        /// Starts empty so the getters work when no packages are configured.
        /// </summary>
        private List<Package> _packages = new List<Package>();

        protected override bool IsUseAssetLoader => false;

        protected override bool CanInitialize()
        {
            return base.CanInitialize() && _dataManager.IsReady() && _fluxManager.IsReady() && _configurationManager.IsReady();
        }

        protected override IEnumerator InitializeManager()
        {
            var json = _fluxManager.getSettings("Packages");
            // An empty or missing setting leaves the empty list, so HasInAppPackageInfos stays
            // false.
            if (!string.IsNullOrEmpty(json))
                _packages = JsonConvert.DeserializeObject<List<Package>>(json);
            SetManagerReady();
            yield break;
        }

        public bool HasInAppPackageInfos
        {
            get { return _packages.Count > 0; }
        }

        public bool IsInAppPaymentDisabled
        {
            // A missing setting reads as 0, so purchases are enabled unless it is 1.
            get { return _configurationManager.GetIntConfiguration("InAppPayment.Disabled") == 1; }
        }

        public bool IsInAppPaymentReady
        {
            // Purchases need this manager ready, the setting not disabling them, and Flux online.
            get { return IsReady() && !IsInAppPaymentDisabled && _fluxManager.IsOnline; }
        }

        public List<Package> GetPackages()
        {
            // Returns the stored list itself rather than a copy.
            return _packages;
        }

        public ProductMetadata GetProductInfo(Package package)
        {
            return Store.GetProductMetadata(package.id, package.price);
        }

        public int GetTotalPayment()
        {
            return _dataManager.GetData<FluxPaymentData>(DataKey).TotalPayment;
        }

        /// <summary>Server time in seconds of the last payment; null when the player never paid.</summary>
        public int? GetLastPaymentTime()
        {
            var lastPaymentTime = _dataManager.GetData<FluxPaymentData>(DataKey).LastPaymentTime;
            // A stored time of 0 or less means no payment has been recorded.
            return lastPaymentTime > 0 ? lastPaymentTime : (int?)null;
        }

        public void BuyPackage(Package package)
        {
            Store.Purchase(package.id, receipt =>
            {
                // An invalid receipt gives nothing and records nothing.
                if (!_paymentListener.IsReceiptValid(receipt))
                {
                    LogManager.sendLogErrorEvent("Receipt of " + package.id + " is not valid", LogPriority.HIGH);
                    _signalBus.Fire(new PaymentFailSignal());
                    return;
                }
                // The contents are given before the payment record is updated.
                _paymentHandler.GivePackage(package);

                var data = _dataManager.GetData<FluxPaymentData>(DataKey);
                // The price is rounded up before it is added. A 4.99 package adds 5, and 10.00
                // adds 10.
                data.TotalPayment += (int)Math.Ceiling(package.price);
                data.LastPaymentTime = (int)Timestamp.GetServerTimeInSeconds();
                int count;
                // TryGetValue leaves count at 0 for a package never bought, so the first purchase
                // stores 1.
                data.PackageBuyCounts.TryGetValue(package.id, out count);
                data.PackageBuyCounts[package.id] = count + 1;
                _dataManager.SetData(DataKey, data, true);
                _signalBus.Fire(new PaymentSuccessSignal(package));
            }, reason =>
            {
                LogManager.sendLogEvent("Purchase of " + package.id + " failed: " + reason);
                _signalBus.Fire(new PaymentFailSignal());
            });
        }
    }
}
