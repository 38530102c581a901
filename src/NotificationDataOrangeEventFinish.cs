/*
 * Orange event finish notification on the events_updates profile, sent after the given delay in
 * seconds with localized title and body keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataOrangeEventFinish : NotificationData
{
    public NotificationDataOrangeEventFinish(int delay)
    {
        Id = Constants.NotificationIdOrangeEventFinish;
        Profile = "events_updates";
        Delay = delay;
        TitleText = "localnotification.ingame.orangeeventfinish.title";
        BodyText = "localnotification.ingame.orangeeventfinish.message";
    }
}
