/*
 * Schedules the orange-event start and finish-reminder notifications from the weekly event
 * schedule. After the weekly event and notification managers are ready, it reads how long before
 * the end the reminder should fire and runs UpdateNotification. It reruns that on weekly-event
 * started, completed and ended signals, ignoring any signal whose event type is not the orange
 * event. Players below the event's minimum level get no change.
 */
using UnityEngine;
using Zenject;
using System.Collections;
using System;
using FluxCore.Adaptors;

public class OrangeEventNotificationSetter : MonoBehaviour
{
    [Inject]
    private WeeklyEventManager _weeklyEventManager;
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;
    [Inject]
    private MockScoreManager _mockScoreManager;
    [Inject]
    private GameConfigurationManager _configurationManager;
    [Inject]
    private SignalBus _signalBus;

    /// <summary>
    /// Seconds before the event ends at which the finish reminder fires. The default is 8 * 60 * 60
    /// = 28800.
    /// </summary>
    private int _intervalBeforeFinish;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);

        _intervalBeforeFinish = _configurationManager.GetIntConfiguration("OrangeEvent.ReminderIntervalBeforeFinish", 8 * 60 * 60);

        UpdateNotification();

        _signalBus.Subscribe<WeeklyEventEndedSignal>(WeeklyEventEnded);
        _signalBus.Subscribe<WeeklyEventCompletedSignal>(WeeklyEventCompleted);
        _signalBus.Subscribe<WeeklyEventStartedSignal>(WeeklyEventStarted);
    }

    protected void OnDestroy()
    {
        _signalBus.TryUnsubscribe<WeeklyEventEndedSignal>(WeeklyEventEnded);
        _signalBus.TryUnsubscribe<WeeklyEventCompletedSignal>(WeeklyEventCompleted);
        _signalBus.TryUnsubscribe<WeeklyEventStartedSignal>(WeeklyEventStarted);
    }

    private bool IsReady()
    {
        // The configuration manager's readiness is not part of this wait.
        return _weeklyEventManager.IsReady() && _notificationManager.IsReady();
    }

    public void WeeklyEventStarted(WeeklyEventStartedSignal signal)
    {
        if (signal.weeklyEventType != WeeklyEventType.OrangeEvent)
        {
            return;
        }

        UpdateNotification();
    }

    public void WeeklyEventCompleted(WeeklyEventCompletedSignal signal)
    {
        if (signal.weeklyEventType != WeeklyEventType.OrangeEvent)
        {
            return;
        }

        UpdateNotification();
    }

    public void WeeklyEventEnded(WeeklyEventEndedSignal signal)
    {
        if (signal.weeklyEventType != WeeklyEventType.OrangeEvent)
        {
            return;
        }

        UpdateNotification();
    }

    private void UpdateNotification()
    {
        WeeklyEventInfo eventInfo = _weeklyEventManager.GetEventInfo(WeeklyEventType.OrangeEvent);

        if (eventInfo.minLevel > _mockScoreManager.GetLevel())
        {
            return;
        }

        // While the event runs, only the finish reminder is touched; the start notification is
        // handled only in the inactive branch.
        if(_weeklyEventManager.IsEventActive(WeeklyEventType.OrangeEvent))
        {
            int remaining = (int)_weeklyEventManager.GetRemainingTime(WeeklyEventType.OrangeEvent);

            // With 30000 s left and the default 28800, the reminder fires in 1200 s. With less
            // than the interval left, the existing reminder is kept as it is.
            if (remaining >= _intervalBeforeFinish)
            {
                _notificationManager.EndNotification(Constants.NotificationIdOrangeEventFinish);
                _notificationManager.AddNotification(new NotificationDataOrangeEventFinish(remaining - _intervalBeforeFinish));
            }
        }
        else
        {
            // Outside the event, both notifications target the next occurrence computed from the
            // event info, measured against server time.
            DateTime startDateTime = _weeklyEventManager.CalculateStartDateTime(eventInfo);
            DateTime endDateTime = _weeklyEventManager.CalculateEndDateTime(eventInfo);
            DateTime now = Timestamp.GetServerDateTime();
            // The casts drop fractional seconds.
            int secondsToStart = (int)(startDateTime - now).TotalSeconds;
            int secondsToEnd = (int)(endDateTime - now).TotalSeconds;

            // Each notification is ended before it is added again, so the earlier schedule is
            // cleared first.
            _notificationManager.EndNotification(Constants.NotificationIdOrangeEventFinish);
            _notificationManager.AddNotification(new NotificationDataOrangeEventFinish(secondsToEnd - _intervalBeforeFinish));
            _notificationManager.EndNotification(Constants.NotificationIdOrangeEventStart);
            _notificationManager.AddNotification(new NotificationDataOrangeEventStart(secondsToStart));
        }
    }

}
