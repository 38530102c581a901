/*
 * Signs in through Google Play Games and reports the player's id. Authenticate's callback passes
 * the id on only on success, so a failed sign-in never calls onSignedIn. IsActive asks Play Games
 * whether it is authenticated now.
 */
using System;
using GooglePlayGames;

namespace FluxCore.Social.Google
{
    /// <summary>
    /// The Google Play Games sign-in.
    /// </summary>
    public class GoogleApi : SocialApi
    {
        public override SocialTypes.VendorType Vendor
        {
            get { return SocialTypes.VendorType.Google; }
        }

        public override bool IsActive
        {
            get { return PlayGamesPlatform.Instance.IsAuthenticated(); }
        }

        protected override void SignIn(Action<string> onSignedIn)
        {
            PlayGamesPlatform.Instance.Authenticate(success =>
            {
                if (success)
                    onSignedIn(PlayGamesPlatform.Instance.GetUserId());
            });
        }
    }
}
