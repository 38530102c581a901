using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore;
using FluxCore.Adaptors;
using Match3;
using UnityEngine;
using Zenject;

/// <summary>
/// Runs one special offer at a time. A request starts, among the offers of the
/// SpecialOfferCollection whose rules the player meets now, one of the highest priority chosen by
/// weight; it lasts its Duration in seconds. The running offer and the offer history are kept in
/// PlayerPrefs, and SpecialOfferSignal tells when an offer starts or ends.
/// </summary>
public class SpecialOfferManager : ZenjectBaseManager<SpecialOfferManager>
{
    [Inject] private FluxPaymentManager _paymentManager;
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private InventoryManager _inventoryManager;
    [Inject] private SignalBus _signalBus;

    private const string ActiveIdKey = "SpecialOffer.ActiveId";
    private const string EndTimeKey = "SpecialOffer.EndTime";
    private const string LastEndTimeKey = "SpecialOffer.LastEndTime";
    private const string ShownTimeKey = "SpecialOffer.ShownTime.";

    private SpecialOfferCollection _collection;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _paymentManager.IsReady() && _mockScoreManager.IsReady() && _inventoryManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<SpecialOfferCollection>("SpecialOffers", collection => _collection = collection);
        yield return WaitForAssets();
        foreach (var offer in _collection.SpecialOffers)
            offer.PaymentPackage = _paymentManager.GetPackages().Find(p => p.id == offer.GetReferenceId());
        SetManagerReady();
    }

    private static int Now
    {
        get { return (int)Timestamp.GetServerTimeInSeconds(); }
    }

    public bool HaveActiveOffer()
    {
        return GetActiveOfferTimeLeft() > 0;
    }

    /// <summary>The running offer; null when none runs.</summary>
    public SpecialOffer GetActiveSpecialOffer()
    {
        var id = PlayerPrefs.GetInt(ActiveIdKey, -1);
        return _collection.SpecialOffers.Find(o => o.Id == id);
    }

    /// <summary>Seconds left of the running offer; 0 when none runs.</summary>
    public int GetActiveOfferTimeLeft()
    {
        return PlayerPrefs.HasKey(ActiveIdKey) ? Mathf.Max(0, PlayerPrefs.GetInt(EndTimeKey) - Now) : 0;
    }

    public void RequestNewSpecialOffer()
    {
        if (HaveActiveOffer())
            return;

        var now = Now;
        var lastPaymentTime = _paymentManager.GetLastPaymentTime();
        var testGroup = TestGroupUtility.GetActiveTestGroup();
        var available = _collection.SpecialOffers.Where(o => o.IsAvailable(now,
            PlayerPrefs.HasKey(ShownTimeKey + o.Id) ? PlayerPrefs.GetInt(ShownTimeKey + o.Id) : (int?)null,
            PlayerPrefs.HasKey(LastEndTimeKey) ? now - PlayerPrefs.GetInt(LastEndTimeKey) : (int?)null,
            lastPaymentTime.HasValue ? now - lastPaymentTime.Value : (int?)null,
            _mockScoreManager.GetLevel(), _paymentManager.GetTotalPayment(),
            _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Coin),
            _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life), testGroup)).ToList();
        if (available.Count == 0)
            return;

        var offer = available.PickByPriorityAndWeight();
        PlayerPrefs.SetInt(ActiveIdKey, offer.Id);
        PlayerPrefs.SetInt(EndTimeKey, now + offer.Duration);
        PlayerPrefs.SetInt(ShownTimeKey + offer.Id, now);
        _signalBus.Fire(new SpecialOfferSignal(offer, true));
    }

    /// <summary>Ends the running offer once its time is up.</summary>
    private void Update()
    {
        if (!IsReady() || !PlayerPrefs.HasKey(ActiveIdKey) || HaveActiveOffer())
            return;
        var offer = GetActiveSpecialOffer();
        PlayerPrefs.DeleteKey(ActiveIdKey);
        PlayerPrefs.SetInt(LastEndTimeKey, Now);
        _signalBus.Fire(new SpecialOfferSignal(offer, false));
    }
}
