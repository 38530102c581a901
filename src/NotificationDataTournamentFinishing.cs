/*
 * Tournament-finishing notification data, set up in the constructor. The setter passes the delay
 * as the seconds left minus the reminder interval.
 */
using com.calnero.notification;

public class NotificationDataTournamentFinishing : NotificationData
{
    public NotificationDataTournamentFinishing(int delay) : base()
    {
        Id = Constants.NotificationIdTournamentFinishing;
        Profile = "events_updates";
        Delay = delay;
        TitleText = "localnotification.ingame.tournamentfinishing.title";
        BodyText = "localnotification.ingame.tournamentfinishing.message";
    }
}
