/*
 * Runs the timed spin. Once the configuration, score and time managers are ready, it loads the
 * package collection, reads the interval and marks itself ready. A spin starts a time entry keyed
 * "Spin" on this object. The spin is ready when the level reaches the unlock level and no such
 * entry is active. Subscribers added through AddDelegate get false after a spin or a reset, true
 * when the timer finishes, and current readiness after a deletion.
 */
using com.calnero.managers;
using FluxCore;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class SpinManager : ZenjectBaseManager<SpinManager>, ITimeRegister
{
    [Inject]
    private TimeManager _timeManager;
    [Inject]
    private MockScoreManager _mockScoreManager;
    [Inject]
    private GameConfigurationManager _configurationManager;
    [Inject]
    private LogManager _logManager;

    /// <summary>
    /// Seconds between spins. It defaults to 12 hours, which is 43200, when Spin.TimeInterval is
    /// not configured.
    /// </summary>
    private int _timeInterval;

    private const string CollectionPath = "SpinPackages";

    private const string TimeKey = "Spin";

    public SpinPackageCollection SpinPackageCollection;

    private event Action<bool> SpinStateChange;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _configurationManager.IsReady() && _mockScoreManager.IsReady() && _timeManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<SpinPackageCollection>(CollectionPath, (collection) =>
        {
            SpinPackageCollection = collection;
        });

        // Waits while asset reads are pending, so the collection callback has run before the
        // manager reports ready.
        yield return new WaitWhile(IsWaitingAnyAsset);

        _timeInterval = _configurationManager.GetIntConfiguration("Spin.TimeInterval", (int) TimeSpan.FromHours(12).TotalSeconds);
        if (IsSpinUnlocked())
        {
            _timeManager.reboundAllUnboundedTimeEntries(gameObject);
        }
        SetManagerReady();

    }

    public void OnSpin()
    {
        _timeManager.startTimeEntry(gameObject, TimeKey, _timeInterval);
        if (SpinStateChange != null)
        {
            SpinStateChange(false);
        }
    }

    public bool IsSpinUnlocked()
    {
        // The unlock level defaults to 5. For example, level 5 unlocks the spin and level 4 does
        // not.
        return _mockScoreManager.GetLevel() >= _configurationManager.GetIntConfiguration("UnlockLevel.Spin", 5);
    }

    public bool IsSpinReady()
    {
        return IsSpinUnlocked() && !_timeManager.activeEntryLogExists(gameObject, TimeKey);
    }

    public double GetRemainingTime()
    {
        ActiveTimeEntry activeEntry = _timeManager.getActiveEntry(gameObject, TimeKey);
        // Returns 0 when no entry is active, which the notification setter reads as "no countdown
        // running".
        return activeEntry != null ? activeEntry.GetSecondsToFinish() : 0;
    }

    /// <summary>
    /// Replaces the running entry with one of the given length. With no active entry, nothing
    /// changes except a logged warning.
    /// </summary>
    public void SetRemainingTime(float timeInSeconds)
    {
        ActiveTimeEntry activeEntry = _timeManager.getActiveEntry(gameObject, TimeKey);
        if (activeEntry != null)
        {
            DeleteTimeEntry();
            _timeManager.startTimeEntry(gameObject, TimeKey, timeInSeconds);
            if (SpinStateChange != null)
            {
                SpinStateChange(false);
            }
        }
        else
        {
            Debug.LogWarning("Spin does not have a time entry.");
        }
    }

    public void DeleteTimeEntry()
    {
        _timeManager.deleteTimeEntry(gameObject, TimeKey);
        if (SpinStateChange != null)
        {
            // Reports the state after deletion, which is true only if spin is also unlocked.
            SpinStateChange(IsSpinReady());
        }
    }

    public void SetTimeInterval(int interval)
    {
        _timeInterval = interval;
    }
    public int GetTimeInterval()
    {
        return _timeInterval;
    }

    /// <summary>
    /// Only ISpinSubscriber instances are hooked up; other subscribers are ignored. Adding the same
    /// subscriber twice makes it receive each change twice.
    /// </summary>
    public void AddDelegate(ISubscriber subscriber)
    {
        ISpinSubscriber spinSubscriber = subscriber as ISpinSubscriber;
        if (spinSubscriber != null)
        {
            SpinStateChange += spinSubscriber.OnSpinStateChange;
        }
    }

    public void RemoveDelegate(ISubscriber subscriber)
    {
        ISpinSubscriber spinSubscriber = subscriber as ISpinSubscriber;
        if (spinSubscriber != null)
        {
            SpinStateChange -= spinSubscriber.OnSpinStateChange;
        }
    }

    /// <summary>
    /// The time manager calls this when the spin timer ends. It logs a reminder action and tells
    /// subscribers the spin is ready.
    /// </summary>
    public void onTimeFinish(string subscribeKey, int callTimes = 1)
    {
        _logManager.logAction((int)SpinLogActions.REMIND, (int)SpinLogObjects.NOTIFICATION);
        if (SpinStateChange != null)
        {
            SpinStateChange(true);
        }
    }
}
