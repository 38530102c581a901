/*
 * Cheat notification on the support profile; the caller's text is used as title and body, not
 * localization keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataCheat : NotificationData
{
    public NotificationDataCheat(string title, string body, int delay)
    {
        Id = Constants.NotificationIdCheat;
        Profile = "support";
        Delay = delay;
        TitleText = title;
        BodyText = body;
    }
}
