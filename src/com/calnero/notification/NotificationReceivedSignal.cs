namespace com.calnero.notification
{
    /// <summary>
    /// Declared for a notification that arrives while the game runs.
    /// </summary>
    public class NotificationReceivedSignal
    {
    }
}
