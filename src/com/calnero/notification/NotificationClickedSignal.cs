namespace com.calnero.notification
{
    /// <summary>
    /// Declared for the notification opened by the player.
    /// </summary>
    public class NotificationClickedSignal
    {
    }
}
