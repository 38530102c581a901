// Part of the Unity Mobile Notifications stand-in (see AndroidNotificationCenter): a notification channel.
namespace Unity.Notifications.Android
{
    public class AndroidNotificationChannel
    {
        public string Id;
        public string Name;
        public string Description;
        public Importance Importance;

        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
            Name = name;
            Description = description;
            Importance = importance;
        }
    }
}
