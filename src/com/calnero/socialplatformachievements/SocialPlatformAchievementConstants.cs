namespace com.calnero.socialplatformachievements
{
    /// <summary>
    /// The achievements the game reports to the social platform; the name is the platform's id.
    /// </summary>
    public enum SocialPlatformAchievementConstants
    {
        ACCEPT_LIFE,
        DELIVERY_EVENT_FULL,
        JOIN_TOURNAMENT,
        LEARN_1_RECIPE,
        LEARN_5_RECIPES,
        LEARN_10_RECIPES,
        LEARN_15_RECIPES,
        LEVEL_250,
        LEVEL_500,
        LEVEL_750,
        LEVEL_1000,
        ORANGE_EVENT_FULL,
        RATE_APP,
        REACH_5000_COIN,
        READ_1_NEWSPAPER,
        READ_10_NEWSPAPER,
        READ_20_NEWSPAPER,
        RENAME_PET,
        RENAME_PLAYER,
        SEND_LIFE,
        TOURNAMENT_FIRST,
        WIN_STREAK_10
    }
}
