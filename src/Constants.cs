public static class Constants
{
    #region RandomUncategorized
    public const int FacebookAvatarSize = 130;
    #endregion
    #region character template names

    public const string CharacterTemplateMeg = "Meg";
    public const string CharacterTemplateBruno = "Bruno";
    public const string CharacterTemplateJanet = "Janet";
    #endregion

    #region notifications

    public const int NotificationIdPeriodicDay3 = 1;
    public const int NotificationIdPeriodicDay7 = 2;
    public const int NotificationIdCheat = 1000;
    public const int NotificationIdLifeFull = 1001;
    public const int NotificationIdSpinReady = 1002;
    public const int NotificationIdSpinForgotten = 1003;
    public const int NotificationIdSpecialOfferReminder = 1004;
    public const int NotificationIdZendeskMessage = 1005;
    public const int NotificationIdComeback = 1006;
    public const int NotificationIdDailyGiftReady = 1007;
    public const int NotificationIdDailyGiftForgotten = 1008;
    public const int NotificationIdOrangeEventStart = 1009;
    public const int NotificationIdDeliveryEventStart = 1010;
    public const int NotificationIdOrangeEventFinish = 1011;
    public const int NotificationIdDeliveryEventFinish = 1012;
    public const int NotificationIdTournamentFinishing = 1013;
    public const int NotificationIdNextTournament = 1014;
    #endregion

    /* Key OneSignal que activa o desactiva les Push */
    public const string FluxPlayerPushEnableKey = "playerPushEnabled";

#if DEVELOPMENT
    public const string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
#else
    public const string OneSignalAppId = "YOUR_ONESIGNAL_APP_ID";
#endif

    /* Project Number of Google Developer Console project where cloud messaging (Now Firebase)
     * service is registered to be used on Android
     */
    public const string GoogleProjectNumber = "YOUR_GOOGLE_PROJECT_NUMBER";

    //Time records
    #region TimeRecord key names and ids

    public const string TimerKeyFluxInit                   = "FluxInit";
    public const string TimerKeyDataInit                   = "DataInit";
    public const string TimerKeyTotalDuration              = "TotalDuration";
    public const string TimerKeyPrepareParameters          = "PrepareParameters";
    public const string TimerKeyPrepareInjection           = "PrepareInjection";
    public const string TimerKeyPauseDuration              = "PauseDuration";
    public const string TimerKeyAreaLoad                   = "AreaLoad";
    public const string TimerSubKeyAreaGetCompleted        = "GetCompleted";
    public const string TimerKeyAreaInstantiate            = "Instantiate";
    public const string TimerKeyAreaLoadLocator            = "LoadLocator";
    public const string TimerSubKeyAreaProcess             = "Process";
    public const string TimerSubKeyAreaTintColor           = "TintColor";
    public const string TimerKeyComposeGraph               = "ExtendedQuest_ComposeGraph";
    public const string TimerKeyMainScene                  = "MainScene";
    public const string TimerSubKeyMainSceneLoad           = "LoadScene";
    public const string TimerSubKeyMainSceneActivate       = "ActivateScene";
    public const string TimerSubKeyMainSceneWait           = "WaitReady";
    
    #endregion

    #region OneSignal Notification Profiles

    public const string NotificationProfileSupport         = "support";
    public const string NotificationProfileLives           = "lives";
    public const string NotificationProfileEventsAndUpdates= "events_updates";
    public const string NotificationProfileDailyGift       = "daily_gift";
    public const string NotificationProfileOfferAndReward  = "offer_rewards";

    #endregion
}
