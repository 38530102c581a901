/*
 * Keeps two local spin notifications in step with SpinManager. Once all three managers are ready,
 * it reads the reminder interval, refreshes both notifications, and subscribes to spin state
 * changes, refreshing on each one. While a countdown runs it schedules the spin-ready notice for
 * the remaining time, and otherwise ends it. While the spin is ready it schedules the
 * forgotten-spin reminder, and otherwise ends it.
 */
using System.Collections;
using com.calnero.notification;
using UnityEngine;
using Zenject;

public class SpinNotificationSetter : MonoBehaviour, ISpinSubscriber
{
    [Inject]
    private SpinManager _spinManager;
    [Inject]
    private NotificationManager _notificationManager;
    [Inject]
    private GameConfigurationManager _configurationManager;

    /// <summary>
    /// The delay for the forgotten-spin reminder. It is 3600 when Spin.ReminderInterval is not
    /// configured.
    /// </summary>
    private int _reminderInterval;

    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);
        _reminderInterval = _configurationManager.GetIntConfiguration("Spin.ReminderInterval", 3600);
        UpdateNotification();
        Subscribe();
    }

    protected void OnDestroy()
    {
        CancelSubscription();
    }

    private bool IsReady()
    {
        return _spinManager.IsReady() && _notificationManager.IsReady() && _configurationManager.IsReady();
    }

    public void Subscribe()
    {
        _spinManager.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        if(_spinManager != null)
        {
            _spinManager.RemoveDelegate(this);
        }
    }

    public void OnSpinStateChange(bool state)
    {
        UpdateNotification();
    }

    public void SetReminderTime(int interval)
    {
        _reminderInterval = interval;
    }

    public int GetReminderInterval()
    {
        return _reminderInterval;
    }

    /// <summary>
    /// Does nothing while spin is locked, so earlier notifications stay as they were. The remaining
    /// time is truncated to whole seconds: for example, 59.9 becomes 59.
    /// </summary>
    private void UpdateNotification()
    {
        if (!_spinManager.IsSpinUnlocked())
        {
            return;
        }
        double remainingTime = _spinManager.GetRemainingTime();
        if (remainingTime > 0)
        {
            _notificationManager.AddNotification(new NotificationDataSpinReady((int) remainingTime));
        }
        else
        {
            _notificationManager.EndNotification(Constants.NotificationIdSpinReady);
        }
        if (_spinManager.IsSpinReady())
        {
            _notificationManager.AddNotification(new NotificationDataSpinForgotten(_reminderInterval));
        }
        else
        {
            _notificationManager.EndNotification(Constants.NotificationIdSpinForgotten);
        }
    }
}
