using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using FluxCore.Adaptors;
using UnityEngine;
using Zenject;

/// <summary>
/// Runs the weekly events of the WeeklyEventCollection. Weeks start on Sunday 00:00 server time;
/// an event runs in every everyXWeek-th week (shifted by weekMargin) from startDay/startHour to
/// endDay/endHour plus endDateMarginInSeconds, for players at minLevel or above. Completing an
/// event ends it for the player until its next run, and each run starts with no badges. The
/// started, completed and ended signals tell when this changes.
/// </summary>
public class WeeklyEventManager : ZenjectBaseManager<WeeklyEventManager>
{
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private InventoryManager _inventoryManager;
    [Inject] private SignalBus _signalBus;

    private const string CompletedKey = "WeeklyEvent.Completed.";
    private const string BadgeRunKey = "WeeklyEvent.BadgeRun.";

    public WeeklyEventCollection eventCollection;

    private readonly Dictionary<WeeklyEventType, bool> _activeStates = new Dictionary<WeeklyEventType, bool>();

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _mockScoreManager.IsReady() && _inventoryManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<WeeklyEventCollection>("WeeklyEvents", collection => eventCollection = collection);
        yield return WaitForAssets();
        foreach (var type in eventCollection.weeklyEventDic.Keys)
            _activeStates[type] = IsEventActive(type);
        SetManagerReady();
    }

    public WeeklyEventInfo GetEventInfo(WeeklyEventType type)
    {
        return eventCollection.weeklyEventDic[type];
    }

    public bool IsEventActive(WeeklyEventType type)
    {
        var info = GetEventInfo(type);
        var now = Timestamp.GetServerDateTime();
        var start = CalculateStartDateTime(info);
        return info.minLevel <= _mockScoreManager.GetLevel() && start <= now
               && PlayerPrefs.GetString(CompletedKey + type) != start.ToBinary().ToString();
    }

    /// <summary>Seconds until the current or next run of the event ends.</summary>
    public double GetRemainingTime(WeeklyEventType type)
    {
        return (CalculateEndDateTime(GetEventInfo(type)) - Timestamp.GetServerDateTime()).TotalSeconds;
    }

    /// <summary>Start of the run that is going on now, or of the next one.</summary>
    public DateTime CalculateStartDateTime(WeeklyEventInfo info)
    {
        return RunStart(info, FindRunWeek(info));
    }

    /// <summary>End of the run that is going on now, or of the next one.</summary>
    public DateTime CalculateEndDateTime(WeeklyEventInfo info)
    {
        return RunEnd(info, FindRunWeek(info));
    }

    /// <summary>Ends the current run for the player, e.g. once the top reward is reached.</summary>
    public void CompleteEvent(WeeklyEventType type)
    {
        PlayerPrefs.SetString(CompletedKey + type, CalculateStartDateTime(GetEventInfo(type)).ToBinary().ToString());
        _activeStates[type] = false;
        _signalBus.Fire(new WeeklyEventCompletedSignal(type));
    }

    /// <summary>Forgets the completion and takes the event's schedule afresh.</summary>
    public void ResetEvent(WeeklyEventType type)
    {
        PlayerPrefs.DeleteKey(CompletedKey + type);
        UpdateState(type);
        _signalBus.Fire(new WeeklyEventRefreshUISignal());
    }

    private void Update()
    {
        if (!IsReady())
            return;
        foreach (var type in eventCollection.weeklyEventDic.Keys)
            UpdateState(type);
    }

    private void UpdateState(WeeklyEventType type)
    {
        var active = IsEventActive(type);
        if (active)
            ClearBadgesOfEarlierRun(type);
        if (_activeStates[type] == active)
            return;
        _activeStates[type] = active;
        if (active)
            _signalBus.Fire(new WeeklyEventStartedSignal(type));
        else
            _signalBus.Fire(new WeeklyEventEndedSignal(type));
    }

    /// <summary>Badges count within one run, so a new run takes away those left from the last.</summary>
    private void ClearBadgesOfEarlierRun(WeeklyEventType type)
    {
        var info = GetEventInfo(type);
        var run = CalculateStartDateTime(info).ToBinary().ToString();
        if (PlayerPrefs.GetString(BadgeRunKey + type) == run)
            return;
        PlayerPrefs.SetString(BadgeRunKey + type, run);
        var badges = _inventoryManager.GetValue(ExchangeType.Score, (int)info.scoreType);
        if (badges > 0)
            _inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int)info.scoreType, -badges), 0);
    }

    /// <summary>The Sunday starting the week of the run that has not ended yet.</summary>
    private DateTime FindRunWeek(WeeklyEventInfo info)
    {
        var now = Timestamp.GetServerDateTime();
        var week = now.Date.AddDays(-(int)now.DayOfWeek);
        while (!IsRunWeek(info, week) || RunEnd(info, week) <= now)
            week = week.AddDays(7);
        return week;
    }

    private static bool IsRunWeek(WeeklyEventInfo info, DateTime week)
    {
        var weekNumber = (long)(week - DateTime.MinValue).TotalDays / 7;
        return (weekNumber + info.weekMargin) % info.everyXWeek == 0;
    }

    private static DateTime RunStart(WeeklyEventInfo info, DateTime week)
    {
        return week.AddDays((int)info.startDay).AddHours(info.startHour);
    }

    /// <summary>An end day before the start day (e.g. Friday to Monday) falls in the next week.</summary>
    private static DateTime RunEnd(WeeklyEventInfo info, DateTime week)
    {
        var end = week.AddDays((int)info.endDay).AddHours(info.endHour);
        if (end <= RunStart(info, week))
            end = end.AddDays(7);
        return end.AddSeconds(info.endDateMarginInSeconds);
    }
}
