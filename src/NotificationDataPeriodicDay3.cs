/*
 * Periodic notification on the events_updates profile with a fixed delay of three days, which is 3
 * × 86400 = 259200 seconds.
 */
using System;
using UnityEngine;
using com.calnero.notification;

public class NotificationDataPeriodicDay3 : NotificationData
{
    public NotificationDataPeriodicDay3()
    {
        Id = Constants.NotificationIdPeriodicDay3;
        Profile = "events_updates";
        Delay = (int)new TimeSpan(3, 0, 0, 0).TotalSeconds;
        TitleText = "localnotification.periodic.day3.title";
        BodyText = "localnotification.periodic.day3.message";
    }
}
