// Part of the Unity Mobile Notifications stand-in (see AndroidNotificationCenter): a notification to show.
using System;

namespace Unity.Notifications.Android
{
    public struct AndroidNotification
    {
        public string Title;
        public string Text;
        public DateTime FireTime;

        public AndroidNotification(string title, string text, DateTime fireTime)
        {
            Title = title;
            Text = text;
            FireTime = fireTime;
        }
    }
}
