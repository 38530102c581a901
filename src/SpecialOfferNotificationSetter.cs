/*
 * Schedules a reminder one hour before the active special offer runs out. It recomputes this once
 * the offer and notification managers are ready and again on every special-offer signal, which it
 * unsubscribes on destroy.
 */
using UnityEngine;
using Zenject;
using System.Collections;
using System;

public class SpecialOfferNotificationSetter : MonoBehaviour
{
    [Inject]
    private SpecialOfferManager _specialOfferManager;
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;
    [Inject]
    private SignalBus _signalBus;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);

        UpdateNotification();

        _signalBus.Subscribe<SpecialOfferSignal>(OnSpecialOfferChanged);
    }

    protected void OnDestroy()
    {
        _signalBus.TryUnsubscribe<SpecialOfferSignal>(OnSpecialOfferChanged);
    }

    private bool IsReady()
    {
        return _specialOfferManager.IsReady() && _notificationManager.IsReady();
    }

    private void OnSpecialOfferChanged(SpecialOfferSignal specialOfferSignal)
    {
        UpdateNotification();
    }

    private void UpdateNotification()
    {
        int remainingTimeInSeconds = _specialOfferManager.GetActiveOfferTimeLeft();
        // One hour expressed in seconds: 3600.
        int reminderTimeInSeconds = (int)(new TimeSpan(0, 1, 0, 0).TotalSeconds);
        int timeInSeconds = remainingTimeInSeconds - reminderTimeInSeconds;

        // With 5400 s left, the reminder fires in 1800 s. With 3600 s or less left there is no
        // time to send the reminder, so it is cancelled.
        if(timeInSeconds <= 0)
        {
            _notificationManager.EndNotification(Constants.NotificationIdSpecialOfferReminder);

            return;
        }

        _notificationManager.AddNotification(new NotificationDataSpecialOfferReminder(timeInSeconds));
    }

}
