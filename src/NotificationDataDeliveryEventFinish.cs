/*
 * Delivery event finish notification on the events_updates profile, sent after the given delay in
 * seconds, with seasonal variants of its keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataDeliveryEventFinish : NotificationData
{
    public NotificationDataDeliveryEventFinish(int delay, bool isSeasonal)
    {
        Id = Constants.NotificationIdDeliveryEventFinish;
        Profile = "events_updates";
        Delay = delay;
        TitleText = "localnotification.ingame.deliveryeventfinish.title";
        BodyText = "localnotification.ingame.deliveryeventfinish.message";
        // Seasonal keys add a suffix, for example
        // localnotification.ingame.deliveryeventfinish.title.seasonal.
        if (isSeasonal)
        {
            TitleText += ".seasonal";
            BodyText += ".seasonal";
        }
    }
}
