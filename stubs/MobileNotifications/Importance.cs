// Part of the Unity Mobile Notifications stand-in (see AndroidNotificationCenter): a channel's importance.
namespace Unity.Notifications.Android
{
    public enum Importance { None, Low, Default, High }
}
