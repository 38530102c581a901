// Stand-in for the Facebook SDK for Unity (Facebook.Unity): there is no Facebook here, so the player is
// never signed in and there is no access token.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
    }

}
