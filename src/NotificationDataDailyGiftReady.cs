/*
 * Notification on the daily_gift profile, sent after the given delay in seconds, with localization
 * keys for a ready daily gift.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataDailyGiftReady : NotificationData
{
    public NotificationDataDailyGiftReady(int delay)
    {
        Id = Constants.NotificationIdDailyGiftReady;
        Profile = "daily_gift";
        Delay = delay;
        TitleText = "localnotification.ingame.dailygiftready.title";
        BodyText = "localnotification.ingame.dailygiftready.message";
    }
}
