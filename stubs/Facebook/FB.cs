// Stand-in for the Facebook SDK for Unity (Facebook.Unity): there is no Facebook here, so the player is
// signed in only when a test's own call (LogIn) signs them in, and then has that user id's access token.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Signs the player in with a Facebook user id, as the player would on Facebook's page; null signs out.</summary>
        public static void LogIn(string userId)
        {
            AccessToken.CurrentAccessToken = userId == null ? null : new AccessToken { UserId = userId };
        }
    }
}
