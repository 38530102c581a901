// Part of the Facebook SDK stand-in (see FB): a sign-in token, which is never given here.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; private set; }
    }
}
