/*
 * Sets or clears the support-message notification when the app is paused or quits. It does so only
 * when the support manager reports ready at that moment.
 */
using UnityEngine;
using Zenject;
using System.Collections;

public class ZendeskNotificationSetter : MonoBehaviour
{
    [Inject]
    private ZendeskManager _zendeskManager;
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;

    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);
    }

    private bool IsReady()
    {
        return _notificationManager.IsReady();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus && _zendeskManager.IsReady())
        {
            UpdateNotification();
        }
    }

    private void OnApplicationQuit()
    {
        if (_zendeskManager.IsReady())
        {
            UpdateNotification();
        }
    }


    private void UpdateNotification()
    {
        int updateCount = _zendeskManager.UpdateCount;

        // With no pending updates, the notification is cancelled. Otherwise it is set 10 * 60 =
        // 600 seconds out.
        if(updateCount == 0)
        {
            _notificationManager.EndNotification(Constants.NotificationIdZendeskMessage);
            return;
        }

        _notificationManager.AddNotification(new NotificationDataZendeskMessage(10 * 60));
    }
}
