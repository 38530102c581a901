/*
 * Schedules the delivery-event start and finish-reminder notifications from the weekly event
 * schedule. After the weekly event and notification managers are ready, it reads how long before
 * the end the reminder should fire and runs UpdateNotification once. It reruns that on
 * weekly-event started, completed and ended signals, ignoring signals for other event types.
 * Players below the event's minimum level get no change at all. Whether the Christmas seasonal
 * event is active is passed into each notification as it is built.
 */
using UnityEngine;
using Zenject;
using System.Collections;
using System;
using FluxCore.Adaptors;

public class DeliveryEventNotificationSetter : MonoBehaviour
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
    [Inject]
    private SeasonalEventManager _seasonalEventManager;

    /// <summary>
    /// Seconds before the event ends at which the finish reminder fires. The default is 8 * 60 * 60
    /// = 28800.
    /// </summary>
    private int _intervalBeforeFinish;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);

        _intervalBeforeFinish = _configurationManager.GetIntConfiguration("DeliveryEvent.ReminderIntervalBeforeFinish", 8 * 60 * 60);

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
        // Only these two managers are waited on. The configuration manager's readiness is not part
        // of the check.
        return _weeklyEventManager.IsReady() && _notificationManager.IsReady();
    }

    public void WeeklyEventStarted(WeeklyEventStartedSignal signal)
    {
        if (signal.weeklyEventType != WeeklyEventType.DeliveryEvent)
        {
            return;
        }

        UpdateNotification();
    }

    public void WeeklyEventCompleted(WeeklyEventCompletedSignal signal)
    {
        if (signal.weeklyEventType != WeeklyEventType.DeliveryEvent)
        {
            return;
        }

        UpdateNotification();
    }

    public void WeeklyEventEnded(WeeklyEventEndedSignal signal)
    {
        if (signal.weeklyEventType != WeeklyEventType.DeliveryEvent)
        {
            return;
        }

        UpdateNotification();
    }

    private void UpdateNotification()
    {
        WeeklyEventInfo eventInfo = _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent);

        if (eventInfo.minLevel > _mockScoreManager.GetLevel())
        {
            return;
        }

        if(_weeklyEventManager.IsEventActive(WeeklyEventType.DeliveryEvent))
        {
            int remaining = (int)_weeklyEventManager.GetRemainingTime(WeeklyEventType.DeliveryEvent);

            // The reminder is rescheduled only while at least the interval remains. With 36000 s
            // left and the default 28800, it fires in 7200 s. With less time left, the existing
            // notification is left untouched.
            if (remaining >= _intervalBeforeFinish)
            {
                _notificationManager.EndNotification(Constants.NotificationIdDeliveryEventFinish);
                _notificationManager.AddNotification(new NotificationDataDeliveryEventFinish(remaining - _intervalBeforeFinish, _seasonalEventManager.IsEventActive(SeasonalEventType.Christmas)));
            }
        }
        else
        {
            // When the event is not running, both notifications are set for the next occurrence
            // worked out from the event info. The times are measured against server time rather
            // than device time.
            DateTime startDateTime = _weeklyEventManager.CalculateStartDateTime(eventInfo);
            DateTime endDateTime = _weeklyEventManager.CalculateEndDateTime(eventInfo);
            DateTime now = Timestamp.GetServerDateTime();
            // The casts drop fractional seconds. A start 3 hours away gives 10800.
            int secondsToStart = (int)(startDateTime - now).TotalSeconds;
            int secondsToEnd = (int)(endDateTime - now).TotalSeconds;

            // Each notification is ended before it is added again, so the earlier schedule is
            // cleared first.
            _notificationManager.EndNotification(Constants.NotificationIdDeliveryEventFinish);
            _notificationManager.AddNotification(new NotificationDataDeliveryEventFinish(secondsToEnd - _intervalBeforeFinish, _seasonalEventManager.IsEventActive(SeasonalEventType.Christmas)));
            _notificationManager.EndNotification(Constants.NotificationIdDeliveryEventStart);
            _notificationManager.AddNotification(new NotificationDataDeliveryEventStart(secondsToStart, _seasonalEventManager.IsEventActive(SeasonalEventType.Christmas)));
        }
    }

}
