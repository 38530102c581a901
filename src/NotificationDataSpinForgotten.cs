/*
 * Describes the local notification that reminds the player of an unused spin. It fires after the
 * given delay under the daily gift profile.
 */
using com.calnero.notification;

public class NotificationDataSpinForgotten : NotificationData
{
    public NotificationDataSpinForgotten(int delay)
    {
        Id = Constants.NotificationIdSpinForgotten;
        Profile = "daily_gift";
        Delay = delay;
        TitleText = "localnotification.ingame.spinforgotten.title";
        BodyText = "localnotification.ingame.spinforgotten.message";
    }
}
