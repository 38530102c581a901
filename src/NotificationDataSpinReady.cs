/*
 * Describes the local notification announcing that a spin is available again. It is scheduled
 * after the given delay under the daily gift profile.
 */
using com.calnero.notification;

public class NotificationDataSpinReady : NotificationData
{
    public NotificationDataSpinReady(int delay)
    {
        Id = Constants.NotificationIdSpinReady;
        Profile = "daily_gift";
        Delay = delay;
        TitleText = "localnotification.ingame.spinready.title";
        BodyText = "localnotification.ingame.spinready.message";
    }

}
