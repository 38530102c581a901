/*
 * Full-lives notification on the lives profile, sent after the given delay in seconds with
 * localized title and body keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataLifeFull : NotificationData
{
    public NotificationDataLifeFull(int delay)
    {
        Id = Constants.NotificationIdLifeFull;
        Profile = "lives";
        Delay = delay;
        TitleText = "localnotification.ingame.lifefull.title";
        BodyText = "localnotification.ingame.lifefull.message";
    }
}
