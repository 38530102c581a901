/*
 * Delivery event start notification on the events_updates profile, sent after the given delay in
 * seconds, with seasonal variants of its keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataDeliveryEventStart : NotificationData
{
    public NotificationDataDeliveryEventStart(int delay, bool isSeasonal)
    {
        Id = Constants.NotificationIdDeliveryEventStart;
        Profile = "events_updates";
        Delay = delay;
        TitleText = "localnotification.ingame.deliveryeventstart.title";
        BodyText = "localnotification.ingame.deliveryeventstart.message";
        // Seasonal keys add a suffix, for example
        // localnotification.ingame.deliveryeventstart.message.seasonal.
        if (isSeasonal)
        {
            TitleText += ".seasonal";
            BodyText += ".seasonal";
        }
    }
}
