// Stand-in for the Facebook SDK for Unity (Facebook.Unity): there is no Facebook here, so the player is
// signed in only when a test's own call (LogIn, LetLogIn) signs them in, and then has that user id's access token.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class FB
    {
        private class LoginResult : ILoginResult
        {
            public AccessToken AccessToken { get; set; }
        }

        private static string _letIn;

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Signs the player in with a Facebook user id, as the player would on Facebook's page; null signs out.</summary>
        public static void LogIn(string userId)
        {
            AccessToken.CurrentAccessToken = userId == null ? null : new AccessToken { UserId = userId };
        }

        public static void LetLogIn(string userId) { _letIn = userId; }

        /// <summary>Facebook's sign-in page: refused unless a test's own call let the next one in as that user id.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (_letIn != null) LogIn(_letIn);
            _letIn = null;
            callback(new LoginResult { AccessToken = AccessToken.CurrentAccessToken });
        }
    }
}
