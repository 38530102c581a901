/*
 * Runs a daily gift on a cooldown timer. Initialization waits for the configuration, score,
 * match-3 tracking and time managers, reads the interval, then marks the manager ready. Claiming
 * picks a reward pack, starts a time entry keyed "DailyGift" for the interval and fires the
 * claimed signal. The gift counts as ready while unlocked with no active entry, and the ready
 * signal fires when the timer finishes or the entry is deleted.
 */
using System.Collections;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using Zenject;

public class DailyGiftManager : ZenjectBaseManager<DailyGiftManager>, ITimeRegister
{
    [Inject] private TimeManager _timeManager;
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private GameConfigurationManager _configurationManager;
    [Inject] private RewardPackManager _rewardPackManager;
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private Match3ResultTracker _match3ResultTracker;
    [Inject] private SignalBus _signalBus;

    /// <summary>
    /// Cooldown length in seconds, set from configuration at startup and changeable through
    /// SetTimeInterval; the next claim uses the current value.
    /// </summary>
    private int _timeInterval;

    private const string TimeKey = "DailyGift";

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _configurationManager.IsReady() && _mockScoreManager.IsReady() && _match3ResultTracker.IsReady() && _timeManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        yield return WaitForAssets();
        // The default is 43200 seconds, that is 12 hours.
        _timeInterval = _configurationManager.GetIntConfiguration("DailyGift.TimeInterval", 43200);

        // Pending time entries are rebound to this object only when the gift is already unlocked
        // at startup.
        if (IsDailyGiftUnlocked())
        {
            _timeManager.reboundAllUnboundedTimeEntries(gameObject);
        }

        SetManagerReady();
    }

    public RewardPack OnClaim()
    {
        RewardPack rewardPack;

        // Easy mode swaps in a separate comma-separated list from configuration; the reward pack
        // manager picks one pack from whichever list applies.
        if (_match3ResultTracker.IsEasyModeAvailable())
        {
            rewardPack =
                _rewardPackManager.Pick(
                    _configurationManager.GetStringConfiguration("DailyGift.EasyModeRewardPacks", string.Empty)
                        .Split(','));
        }
        else
        {
            rewardPack = _rewardPackManager.Pick(
                _configurationManager.GetStringConfiguration("DailyGift.RewardPacks", string.Empty).Split(','));
        }

        if (rewardPack != null)
        {
            LogManager.LogAction(200009, rewardPack.Id);
        }

        // The cooldown starts on every claim, even when no pack was picked.
        _timeManager.startTimeEntry(this.gameObject, TimeKey, GetTimeInterval(), false);

        _signalBus.Fire(new DailyGiftClaimedSignal());

        return rewardPack;
    }

    public bool IsDailyGiftUnlocked()
    {
        // Unlocked once the level reaches the configured threshold, default 5: level 5 unlocks,
        // level 4 does not.
        return _mockScoreManager.GetLevel() >= _configurationManager.GetIntConfiguration("UnlockLevel.DailyGift", 5);
    }

    public bool IsDailyGiftReady()
    {
        return IsDailyGiftUnlocked() && !_timeManager.activeEntryLogExists(this.gameObject, TimeKey);
    }

    public double GetRemainingTime()
    {
        ActiveTimeEntry activeEntry = _timeManager.getActiveEntry(this.gameObject, TimeKey);
        // Returns 0 when no entry exists, so a ready gift reports no wait.
        return activeEntry != null ? activeEntry.GetSecondsToFinish() : 0f;
    }

    public void SetRemainingTime(float timeInSeconds)
    {
        ActiveTimeEntry activeEntry = _timeManager.getActiveEntry(this.gameObject, TimeKey);
        if (activeEntry != null)
        {
            // Deleting the entry fires the ready signal before the new entry starts; the new entry
            // then fires the claimed signal, as a claim's cooldown does.
            DeleteTimeEntry();
            _timeManager.startTimeEntry(this.gameObject, TimeKey, timeInSeconds, false);
            _signalBus.Fire(new DailyGiftClaimedSignal());
        }
        else
        {
            Debug.LogWarning("DailyGift does not have a time entry.");
        }
    }

    public void DeleteTimeEntry()
    {
        _timeManager.deleteTimeEntry(this.gameObject, TimeKey);
        _signalBus.Fire(new DailyGiftReadySignal());
    }

    public void SetTimeInterval(int interval)
    {
        _timeInterval = interval;
    }

    public int GetTimeInterval()
    {
        return _timeInterval;
    }


    public void onTimeFinish(string subscribeKey, int callTimes = 1)
    {
        LogManager.LogAction(200008);
        _signalBus.Fire(new DailyGiftReadySignal());
    }
}
public class DailyGiftClaimedSignal
{
};

public class DailyGiftReadySignal
{
};
