using UnityEngine;

namespace FluxCore.Social
{
    /// <summary>
    /// The picture of a friend; it keeps the friend it shows.
    /// </summary>
    public class SocialFriendAvatar : MonoBehaviour
    {
        private FriendInfo _friend;

        public void SetData(FriendInfo friend)
        {
            _friend = friend;
        }

        public FriendInfo GetData()
        {
            return _friend;
        }
    }
}
