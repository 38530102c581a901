/*
 * Orange event start notification on the events_updates profile, sent after the given delay in
 * seconds with localized title and body keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataOrangeEventStart : NotificationData
{
    public NotificationDataOrangeEventStart(int delay)
    {
        Id = Constants.NotificationIdOrangeEventStart;
        Profile = "events_updates";
        Delay = delay;
        TitleText = "localnotification.ingame.orangeeventstart.title";
        BodyText = "localnotification.ingame.orangeeventstart.message";
    }
}
