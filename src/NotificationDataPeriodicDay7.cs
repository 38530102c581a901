/*
 * Periodic notification on the events_updates profile with a fixed delay of seven days, which is 7
 * × 86400 = 604800 seconds.
 */
using System;
using UnityEngine;
using com.calnero.notification;

public class NotificationDataPeriodicDay7 : NotificationData
{
    public NotificationDataPeriodicDay7()
    {
        Id = Constants.NotificationIdPeriodicDay7;
        Profile = "events_updates";
        Delay = (int)new TimeSpan(7, 0, 0, 0).TotalSeconds;
        TitleText = "localnotification.periodic.day7.title";
        BodyText = "localnotification.periodic.day7.message";
    }
}
