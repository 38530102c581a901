/*
 * Keeps the two daily-gift local notifications in step with the gift state. Once the gift,
 * notification and configuration managers all report ready, it reads the reminder interval,
 * schedules or cancels both notifications, and then repeats that on every gift-ready and
 * gift-claimed signal. All scheduling goes through UpdateNotification, so the first pass and each
 * signal give the same result for the same state.
 */
using UnityEngine;
using Zenject;
using System.Collections;

public class DailyGiftNotificationSetter : MonoBehaviour
{
    [Inject]
    private DailyGiftManager _dailyGiftManager;
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;
    [Inject]
    private GameConfigurationManager _configurationManager;
    [Inject]
    private SignalBus _signalBus;

    /// <summary>
    /// Seconds after the gift becomes ready at which the forgotten reminder fires. The default is
    /// 60 * 60 = 3600.
    /// </summary>
    private int _reminderInterval;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);

        _reminderInterval = _configurationManager.GetIntConfiguration("DailyGift.ReminderInterval", 60 * 60);

        UpdateNotification();

        _signalBus.Subscribe<DailyGiftReadySignal>(OnDailyGiftReady);
        _signalBus.Subscribe<DailyGiftClaimedSignal>(OnDailyGiftClaimed);
    }

    protected void OnDestroy()
    {
        // TryUnsubscribe covers the case where the object is destroyed while Start is still
        // waiting and has never subscribed.
        _signalBus.TryUnsubscribe<DailyGiftReadySignal>(OnDailyGiftReady);
        _signalBus.TryUnsubscribe<DailyGiftClaimedSignal>(OnDailyGiftClaimed);
    }

    private bool IsReady()
    {
        return _dailyGiftManager.IsReady() && _notificationManager.IsReady() && _configurationManager.IsReady();
    }

    public void OnDailyGiftReady(DailyGiftReadySignal signal)
    {
        UpdateNotification();
    }

    public void OnDailyGiftClaimed(DailyGiftClaimedSignal signal)
    {
        UpdateNotification();
    }

    public void SetReminderTime(int interval)
    {
        // Only stores the value. Scheduled notifications keep the old interval until
        // UpdateNotification next runs.
        _reminderInterval = interval;
    }

    public int GetReminderInterval()
    {
        return _reminderInterval;
    }

    private void UpdateNotification()
    {
        // While the gift is locked nothing is scheduled or cancelled.
        if (!_dailyGiftManager.IsDailyGiftUnlocked())
        {
            return;
        }

        double remaining = _dailyGiftManager.GetRemainingTime();

        if (remaining > 0.0)
        {
            // The cast drops fractional seconds, so 90.7 seconds remaining schedules the
            // notification 90 seconds ahead.
            _notificationManager.AddNotification(new NotificationDataDailyGiftReady((int)remaining));
        }
        else
        {
            _notificationManager.EndNotification(Constants.NotificationIdDailyGiftReady);
        }

        // Add notification for forgotten
        if (_dailyGiftManager.IsDailyGiftReady())
        {
            _notificationManager.AddNotification(new NotificationDataDailyGiftForgotten(_reminderInterval));
        }
        else
        {
            _notificationManager.EndNotification(Constants.NotificationIdDailyGiftForgotten);
        }
    }

}
