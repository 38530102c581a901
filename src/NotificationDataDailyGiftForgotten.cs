/*
 * Notification on the daily_gift profile, sent after the given delay in seconds, with localization
 * keys for the forgotten daily gift.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataDailyGiftForgotten : NotificationData
{
    public NotificationDataDailyGiftForgotten(int delay)
    {
        Id = Constants.NotificationIdDailyGiftForgotten;
        Profile = "daily_gift";
        Delay = delay;
        TitleText = "localnotification.ingame.dailygiftforgotten.title";
        BodyText = "localnotification.ingame.dailygiftforgotten.message";
    }
}
