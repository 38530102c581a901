/*
 * Next tournament notification on the events_updates profile, sent after the given delay in
 * seconds with localized title and body keys.
 */
using UnityEngine;
using com.calnero.notification;

public class NotificationDataNextTournament : NotificationData
{
    public NotificationDataNextTournament(int delay)
    {
        Id = Constants.NotificationIdNextTournament;
        Profile = "events_updates";
        Delay = delay;
        TitleText = "localnotification.ingame.nexttournament.title";
        BodyText = "localnotification.ingame.nexttournament.message";
    }
}
