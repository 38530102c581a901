// Part of the Unity Mobile Notifications stand-in (see AndroidNotificationCenter): the notification a tap opened the app with.
namespace Unity.Notifications.Android
{
    public class AndroidNotificationIntentData
    {
        public int Id { get; }
        public string Channel { get; }
        public AndroidNotification Notification { get; }

        public AndroidNotificationIntentData(int id, string channel, AndroidNotification notification)
        {
            Id = id;
            Channel = channel;
            Notification = notification;
        }
    }
}
