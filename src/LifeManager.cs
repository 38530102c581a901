/*
 * Regenerates lives. The count is stored in the inventory as Score/Life, up to MaxLife. A named
 * TimeManager entry marks the start of the current regeneration period. At initialization, and one
 * frame after the timer finishes, each full period elapsed since that start is credited and the
 * start moves forward. Spending starts the timer if none is running, and filling up deletes it.
 * Unlimited-life signals and inventory changes to lives raise OnLifeUpdate. Initialization waits
 * for the time, inventory and configuration managers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.managers.rewardManager;
using FluxCore;
using FluxCore.Adaptors;
using Match3;
using UnityEngine;
using Zenject;

public class LifeManager : ZenjectBaseManager<LifeManager>, ITimeRegister
{
    [Inject]
    private TimeManager _timeManager;
    [Inject]
    private InventoryManager _inventoryManager;
    [Inject]
    private UnlimitedTypeManager _unlimitedTypeManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private GameConfigurationManager _configurationManager;

    private const string TimerKey = "LifeUpdateTime";
    /// <summary>
    /// Seconds needed per life, set at initialization from a configuration value in minutes.
    /// </summary>
    public int LifeAddPeriod;
    public const int MaxLife = 5;
    /// <summary>
    /// Start of the current period not yet credited; crediting and remaining-time math both measure
    /// from it.
    /// </summary>
    private DateTime _lastKnownTimerStart;

    public event Action OnLifeUpdate;

    protected override bool IsUseAssetLoader => false;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _timeManager.IsReady()&& _inventoryManager.IsReady() && _configurationManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        _signalBus.Subscribe<UnlimitedTypeActivatedSignal>(OnUnlimitedTypeActivated);
        _signalBus.Subscribe<UnlimitedTypeFinishedSignal>(OnUnlimitedTypeFinished);
        _signalBus.Subscribe<UnlimitedTypeExtendedSignal>(OnUnlimitedTypeExtended);
        // The configured value is in minutes; the default of 30 gives 1800 seconds.
        LifeAddPeriod = _configurationManager.GetIntConfiguration("Life.AddPeriod",30) * 60;
        _inventoryManager.OnInventoryProcess += OnInventoryProcess;
        // An existing timer means time may have passed while away, so periods are credited from
        // its stored start. Without a timer, a fresh one starts only when below max. At full
        // lives, no timer runs.
        if (_timeManager.activeEntryLogExists(gameObject, TimerKey))
        {
            _lastKnownTimerStart = _timeManager.getActiveEntryLog(gameObject, TimerKey).beginDate;
            SetTimerFromKnownStartTime();
        }
        else if (_inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life) < MaxLife)
        {
            _lastKnownTimerStart = Timestamp.GetServerDateTime();
            _timeManager.startTimeEntry(gameObject, TimerKey, LifeAddPeriod);
        }
        SetManagerReady();
        OnLifeUpdate?.Invoke();
        yield break;
    }

    private void OnInventoryProcess(ExchangeData exchange)
    {
        if (exchange.Type == ExchangeType.Score && exchange.SubType == (int)ScoreType.Life)
        {
            OnLifeUpdate?.Invoke();
        }
    }

    private void SetTimerFromKnownStartTime(bool withDelete = true)
    {
        // Whole periods only, for example, a 1800 s period started 4000 s ago credits 2. The gain
        // is not limited here; ScoreInventoryHandler.Clamp caps Life at MaxLife. A gain of zero is
        // still logged and processed.
        var gainLifeAmount =
            (int)((Timestamp.GetServerDateTime() - _lastKnownTimerStart).TotalSeconds / LifeAddPeriod);
        LogManager.LogAction((int) LogReason.GainLifePeriodically);
        _inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Life, gainLifeAmount),
            (int) LogReason.GainLifePeriodically);
        // Still below max, so the start moves forward by the credited periods and keeps the
        // partial one. In the example, the start advances 3600 s, and the timer is rebound to end
        // one period after that, 1400 s from now.
        if (GetLife() < MaxLife)
        {
            _lastKnownTimerStart = _lastKnownTimerStart.AddSeconds(gainLifeAmount * LifeAddPeriod);
            _timeManager.updateAndReboundTimeEntry(gameObject, TimerKey,
                _lastKnownTimerStart.AddSeconds(LifeAddPeriod), _lastKnownTimerStart);
        }
        else if (withDelete)
        {
            // Reached at full lives. onTimeFinish passes withDelete false, so only the
            // initialization path deletes the log here.
            _timeManager.deleteTimeEntryLog(gameObject, TimerKey);
        }
    }

    public void onTimeFinish(string subscribeKey, int callTimes = 1)
    {
        if (subscribeKey == TimerKey)
        {
            // Crediting runs one frame later and does not delete the entry log.
            this.CallAfterNFrame(1, () => SetTimerFromKnownStartTime(false));
        }
    }

    public int SpendLife(int amount, int reasonId, int reasonItemId = 0)
    {
        // While unlimited lives are active, nothing is spent and the current count is returned.
        if (!_unlimitedTypeManager.IsActive(UnlimitedType.Life))
        {
            var currentLife = _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life);
            // A spend larger than the balance changes nothing and returns -1. Otherwise the timer
            // is started, if not already running, before the lives are removed; for example, when
            // spending from a full 5.
            if (currentLife >= amount)
            {
                if (!_timeManager.activeEntryExists(gameObject, TimerKey))
                {
                    _lastKnownTimerStart = Timestamp.GetServerDateTime();
                    _timeManager.startTimeEntry(gameObject, TimerKey, LifeAddPeriod);
                }
                _inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Life, -1 * amount),
                    reasonId, reasonItemId);
            }
            else
            {
                return -1;
            }
        }

        return _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life);
    }

    public int GetLife()
    {
        return _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life);
    }

    public int GainLife(int amount, int reasonId, int reasonItemId = 0, Dictionary<string, object> extra = null)
    {
        // The gain is capped at the room left, and filling up deletes any running timer. For
        // example, at 3 lives, gaining 4 adds 2 and stops the timer. An amount equal to the room,
        // including 0 at full, takes this branch too.
        if (amount >= GetMaxGainAmount())
        {
            _inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Life, GetMaxGainAmount()),
                reasonId, reasonItemId);
            if (_timeManager.activeEntryExists(gameObject, TimerKey))
            {
                _timeManager.deleteTimeEntry(gameObject, TimerKey);
            }
        }
        else
        {
            _inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Life, amount),
                reasonId, reasonItemId);
        }

        return _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life);
    }

    public bool HasLife()
    {
        // True with unlimited lives active, even at 0 lives.
        return _unlimitedTypeManager.IsActive(UnlimitedType.Life) || GetLife() > 0;
    }

    public int GetMaxGainAmount()
    {
        return MaxLife - _inventoryManager.GetValue(ExchangeType.Score, ScoreType.Life);
    }

    public int GetNextUpdateRemainingTime()
    {
        int remainingTime = 0;
        if (GetMaxGainAmount() > 0)
        {
            // Remaining time is the period minus the elapsed time modulo the period; 4000 s
            // elapsed with a 1800 s period leaves 1800 − 400 = 1400. At full lives it stays 0, and
            // negative results are raised to 0.
            remainingTime = (int)(LifeAddPeriod - (Timestamp.GetServerDateTime() - _lastKnownTimerStart).TotalSeconds % LifeAddPeriod);
        }

        return remainingTime < 0 ? 0 : remainingTime;
    }

    private void OnUnlimitedTypeActivated(UnlimitedTypeActivatedSignal signal)
    {
        OnLifeUpdate?.Invoke();
    }

    private void OnUnlimitedTypeFinished(UnlimitedTypeFinishedSignal signal)
    {
        // When unlimited lives end, lives are filled to MaxLife with reason 0, which also deletes
        // any running timer.
        GainLife(GetMaxGainAmount(), 0, 0);
        OnLifeUpdate?.Invoke();
    }

    private void OnUnlimitedTypeExtended(UnlimitedTypeExtendedSignal signal)
    {
        OnLifeUpdate?.Invoke();
    }

    public override void Dispose()
    {
        base.Dispose();
        // The null checks let Dispose run even if these fields were never injected.
        if (_signalBus != null)
        {
            _signalBus.TryUnsubscribe<UnlimitedTypeActivatedSignal>(OnUnlimitedTypeActivated);
            _signalBus.TryUnsubscribe<UnlimitedTypeFinishedSignal>(OnUnlimitedTypeFinished);
            _signalBus.TryUnsubscribe<UnlimitedTypeExtendedSignal>(OnUnlimitedTypeExtended);
        }
        if (_inventoryManager != null)
        {
            _inventoryManager.OnInventoryProcess -= OnInventoryProcess;
        }
    }

}
