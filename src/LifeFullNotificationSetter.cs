/*
 * Keeps a single life-full notification timed to when lives stop regenerating. It recomputes this
 * once the life and notification managers are ready and again on every life update event, which it
 * unhooks on destroy.
 */
using UnityEngine;
using Zenject;
using System.Collections;

public class LifeFullNotificationSetter : MonoBehaviour
{
    [Inject]
    private LifeManager _lifeManager;
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);

        UpdateNotification();

        _lifeManager.OnLifeUpdate += UpdateNotification;
    }

    protected void OnDestroy()
    {
        _lifeManager.OnLifeUpdate -= UpdateNotification;
    }

    private bool IsReady()
    {
        return _lifeManager.IsReady() && _notificationManager.IsReady();
    }

    private void UpdateNotification()
    {
        int maxGain = _lifeManager.GetMaxGainAmount();

        // With nothing left to gain, the notification is cancelled instead of scheduled.
        if (maxGain == 0)
        {
            _notificationManager.EndNotification(Constants.NotificationIdLifeFull);

            return;
        }

        int remainingTimeInSeconds = _lifeManager.GetNextUpdateRemainingTime();

        // The first life arrives at the next update and each further one a full period later. For
        // example, 3 to gain, 120 s to the next update and a period of 1800 give 120 + 2 * 1800 =
        // 3720.
        if(maxGain > 1)
        {
            remainingTimeInSeconds += (maxGain - 1) * _lifeManager.LifeAddPeriod;
        }

        _notificationManager.AddNotification(new NotificationDataLifeFull(remainingTimeInSeconds));
    }

}
