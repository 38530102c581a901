// Stand-in for Unity Mobile Notifications (Unity.Notifications.Android): the device's local notification
// scheduler. Nothing is shown: scheduled notifications are kept in memory by id, where a test can read them.
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public static class AndroidNotificationCenter
    {
        private static readonly Dictionary<string, AndroidNotificationChannel> Channels = new Dictionary<string, AndroidNotificationChannel>();
        private static readonly Dictionary<int, AndroidNotificationIntentData> ScheduledById = new Dictionary<int, AndroidNotificationIntentData>();

        /// <summary>What is scheduled now, by id, as the device's notification settings list it.</summary>
        public static IReadOnlyDictionary<int, AndroidNotificationIntentData> Scheduled { get { return ScheduledById; } }

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel) { Channels[channel.Id] = channel; }

        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            ScheduledById[id] = new AndroidNotificationIntentData(id, channelId, notification);
        }

        public static void CancelNotification(int id) { ScheduledById.Remove(id); }

        public static void CancelAllNotifications() { ScheduledById.Clear(); }
    }

}
