/*
 * Special-offer reminder notification data, set up in the constructor. Callers pass the delay in
 * seconds, and the title and body are localisation keys.
 */
using com.calnero.notification;

public class NotificationDataSpecialOfferReminder : NotificationData
{
    public NotificationDataSpecialOfferReminder(int delay) : base()
    {
        Id = Constants.NotificationIdSpecialOfferReminder;
        Profile = "offer_rewards";
        Delay = delay;
        TitleText = "localnotification.ingame.specialofferreminder.title";
        BodyText = "localnotification.ingame.specialofferreminder.message";
    }
}
