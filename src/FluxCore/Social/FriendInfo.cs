using FluxCore.DataGenerator;

namespace FluxCore.Social
{
    /// <summary>
    /// A player shown among friends: the game's user id, their common game data (level, name) and
    /// their identity on the sign-in service.
    /// </summary>
    public class FriendInfo
    {
        public string Id;
        public FluxCommonData CommonData;
        public FriendSocialData SocialData;

        public FriendInfo(string id, FluxCommonData commonData, FriendSocialData socialData)
        {
            Id = id;
            CommonData = commonData;
            SocialData = socialData;
        }
    }
}
