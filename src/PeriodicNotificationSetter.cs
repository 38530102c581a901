/*
 * Schedules the day-3 and comeback notifications each time the app is paused or quits. It cancels
 * the comeback notification when the app regains focus, so that notification stands only while the
 * player is away. Both paths skip all work while the notification manager is missing or not ready.
 */
using UnityEngine;
using Zenject;
using com.calnero.managers.cheatManager;

public class PeriodicNotificationSetter : MonoBehaviour
{
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;
    [Inject]
    private GameConfigurationManager _configurationManager;
    [Inject]
    private CheatManager _cheatManager;

    private const string ComebackCheat = "ComebackCheat";
    private const string ComebackCheatInterval = "ComebackCheatInterval";

    private void OnApplicationPause(bool pauseStatus)
    {
        // Resuming passes false, so only the pause itself schedules.
        if (pauseStatus)
        {
            SetPeriodicNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        SetPeriodicNotifications();
    }

    private void OnApplicationFocus(bool focus)
    {
        if(focus && _notificationManager != null && _notificationManager.IsReady())
        {
            _notificationManager.EndNotification(Constants.NotificationIdComeback);
        }
    }

    private void SetPeriodicNotifications()
    {
        if (_notificationManager == null || !_notificationManager.IsReady())
        {
            return;
        }

        _notificationManager.AddNotification(new NotificationDataPeriodicDay3());

        // The default comeback delay is 7 * 24 * 60 * 60 = 604800 seconds. When cheats are allowed
        // and the ComebackCheat pref is 1, the stored cheat interval replaces it.
        int comebackInterval = _configurationManager.GetIntConfiguration("Comeback.Interval", 7 * 24 * 60 * 60);

        if (_cheatManager.CanCheat() && PlayerPrefs.GetInt(ComebackCheat) == 1)
        {
            comebackInterval = PlayerPrefs.GetInt(ComebackCheatInterval);
        }

        _notificationManager.AddNotification(new NotificationDataComeback(comebackInterval));
    }

}
