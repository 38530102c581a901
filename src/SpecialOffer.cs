/*
 * Describes one special offer and its targeting limits. It exposes Priority and Probability
 * through IPrioritised and IWeighted for selection, and IsAvailable decides whether the offer can
 * be shown now. Every range check there is inclusive at both ends.
 */
using System;
using Core.Model;
using Match3;
using Newtonsoft.Json;

[Serializable]
public class SpecialOffer : IPrioritised, IWeighted
{
    public int Id;
    public int OfferNo;
    public string Name;
    public string Description;

    public int Priority;
    public int Probability;

    public int LevelMin;
    public int LevelMax;

    public int CoinMin;
    /// <summary>
    /// Only CoinMax and LifeMax default to no limit; the other Max fields default to 0, so an offer
    /// without LevelMax matches only level 0 and below.
    /// </summary>
    public int CoinMax = int.MaxValue;
    public int LifeMax = int.MaxValue;

    public int TotalPaymentMin;
    public int TotalPaymentMax;

    public int LastPaymentMin;
    public int LastPaymentMax;

    public int CycleTime;
    public int RealTimeSinceLastOffer;
    public int StartDate;
    public int EndDate;

    public string GoogleRefId;
    public string AppleRefId;

    public int Duration;
    public int OffAmount;
    public string TestGroup;

    /// <summary>
    /// Not serialized, so it must be assigned after loading; IsAvailable returns false while it is
    /// null.
    /// </summary>
    [NonSerialized, JsonIgnore] public Package PaymentPackage;

    public int GetPriority()
    {
        return Priority;
    }

    public int GetWeight()
    {
        return Probability;
    }

    /// <summary>
    /// Always returns the Google id; AppleRefId is not read here.
    /// </summary>
    public string GetReferenceId()
    {
        return GoogleRefId;
    }

    public TestGroup GetTestGroup()
    {
        return TestGroupUtility.FromString(TestGroup);
    }

    /// <summary>
    /// A null time argument skips its check. For example, with lastShownTime 1000 and CycleTime
    /// 3600, the offer is available from now = 4600. The offer's test group must contain every flag
    /// of testGroup, and lastOfferTimePassed must be at least RealTimeSinceLastOffer.
    /// </summary>
    public bool IsAvailable(int now, int? lastShownTime, int? lastOfferTimePassed, int? lastPaymentTime
        , int level, int totalPayment, int coin, int life, TestGroup testGroup)
    {
        return PaymentPackage != null && GetTestGroup().HasFlag(testGroup)
               && StartDate <= now && now <= EndDate
               && (lastShownTime == null || lastShownTime + CycleTime <= now) 
               && (lastOfferTimePassed == null || lastOfferTimePassed != null && RealTimeSinceLastOffer <= lastOfferTimePassed) 
               && (lastPaymentTime == null || lastPaymentTime != null && (LastPaymentMin <= lastPaymentTime && lastPaymentTime <= LastPaymentMax))
               && LevelMin <= level && level <= LevelMax && TotalPaymentMin <= totalPayment && totalPayment <= TotalPaymentMax
               && CoinMin <= coin && coin <= CoinMax && life <= LifeMax;
    }
}
