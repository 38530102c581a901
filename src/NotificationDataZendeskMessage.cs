/*
 * Support-message notification data, set up in the constructor. The support notification setter
 * passes a fixed 10 * 60 second delay.
 */
using com.calnero.notification;

public class NotificationDataZendeskMessage : NotificationData
{
    public NotificationDataZendeskMessage(int delay) : base()
    {
        Id = Constants.NotificationIdZendeskMessage;
        Profile = "support";
        Delay = delay;
        TitleText = "localnotification.ingame.zendesk.title";
        BodyText = "localnotification.ingame.zendesk.message";
    }
}
