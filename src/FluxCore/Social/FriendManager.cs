using System.Collections.Generic;
using com.calnero.managers;

namespace FluxCore.Social
{
    /// <summary>
    /// The player's friends who play the game. They come with a connected sign-in account, so the
    /// list is empty while none is connected.
    /// </summary>
    public class FriendManager : ZenjectBaseManager<FriendManager>
    {
        private readonly List<FriendInfo> _friends = new List<FriendInfo>();

        protected override bool IsUseAssetLoader => false;

        public List<FriendInfo> LoadAllFriends()
        {
            return new List<FriendInfo>(_friends);
        }

        /// <summary>The friend with this user id, or null when they are not a friend.</summary>
        public FriendInfo GetFriend(string id)
        {
            return _friends.Find(f => f.Id == id);
        }
    }
}
