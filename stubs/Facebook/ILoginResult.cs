// Part of the Facebook SDK stand-in (see FB): the answer to a sign-in, with the token when it went through.
namespace Facebook.Unity
{
    public interface ILoginResult
    {
        AccessToken AccessToken { get; }
    }
}
