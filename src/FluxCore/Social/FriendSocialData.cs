using System;

namespace FluxCore.Social
{
    /// <summary>
    /// A player's identity on a sign-in service.
    /// </summary>
    [Serializable]
    public class FriendSocialData
    {
        public string UserId;

        public FriendSocialData(string userId)
        {
            UserId = userId;
        }
    }
}
