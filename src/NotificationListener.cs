using com.calnero.notification;
using FluxCore;
using UnityEngine;
using Zenject;

/// <summary>
/// Logs the local notifications that reach the player while the game runs or that open it.
/// </summary>
public class NotificationListener : MonoBehaviour
{
    [Inject] private SignalBus _signalBus;

    private void Start()
    {
        _signalBus.Subscribe<NotificationReceivedSignal>(OnNotificationReceived);
        _signalBus.Subscribe<NotificationClickedSignal>(OnNotificationClicked);
    }

    private void OnDestroy()
    {
        _signalBus.TryUnsubscribe<NotificationReceivedSignal>(OnNotificationReceived);
        _signalBus.TryUnsubscribe<NotificationClickedSignal>(OnNotificationClicked);
    }

    private void OnNotificationReceived()
    {
        LogManager.sendLogEvent("Notification received");
    }

    private void OnNotificationClicked()
    {
        LogManager.sendLogEvent("Notification clicked");
    }
}
