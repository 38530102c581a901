namespace com.calnero.notification
{
    /// <summary>
    /// One local notification: a fixed id per kind (scheduling it again replaces the earlier one),
    /// the channel profile, the delay in seconds and the localization keys of its texts.
    /// </summary>
    public class NotificationData
    {
        public int Id;
        public string Profile;
        public int Delay;
        public string TitleText;
        public string BodyText;
    }
}
