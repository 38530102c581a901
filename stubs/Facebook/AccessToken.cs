// Part of the Facebook SDK stand-in (see FB): the sign-in token of the signed-in player.
namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }
    }
}
