// Stand-in for UnityEngine.Social (the platform's achievements and sign-in): there is no platform here, so
// the achievements screen is only logged.
namespace UnityEngine
{
    public static class Social
    {
        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
    }
}
