using System;
using Facebook.Unity;

namespace FluxCore.Social.Facebook
{
    /// <summary>
    /// The Facebook sign-in, answered by the Facebook SDK.
    /// </summary>
    public class FacebookApi : SocialApi
    {
        public override SocialTypes.VendorType Vendor
        {
            get { return SocialTypes.VendorType.Facebook; }
        }

        public override bool IsActive
        {
            get { return FB.IsLoggedIn; }
        }

        /// <summary>The signed-in player's Facebook identity; null when not signed in.</summary>
        public FriendSocialData selfSocialData
        {
            get { return FB.IsLoggedIn ? new FriendSocialData(AccessToken.CurrentAccessToken.UserId) : null; }
        }

        protected override void SignIn(Action<string> onSignedIn)
        {
            FB.LogInWithReadPermissions(new[] { "user_friends" }, result =>
            {
                if (result.AccessToken != null)
                    onSignedIn(result.AccessToken.UserId);
            });
        }
    }
}
