/*
 * Comeback notification on the offer_rewards profile, sent after the given delay in seconds with
 * localized title and body keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataComeback : NotificationData
{
    public NotificationDataComeback(int delay)
    {
        Id = Constants.NotificationIdComeback;
        Profile = "offer_rewards";
        Delay = delay;
        TitleText = "localnotification.periodic.comeback.title";
        BodyText = "localnotification.periodic.comeback.message";
    }
}
