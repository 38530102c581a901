using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using FluxCore.DataGenerator;
using GameServer;
using Zenject;

namespace FluxCore.Social
{
    /// <summary>
    /// The player's friends who play the game, as the game's server knows them, with their common
    /// game data. They come with a connected Facebook account, so the list is empty while none is
    /// connected or the server cannot be reached.
    /// </summary>
    public class FriendManager : ZenjectBaseManager<FriendManager>
    {
        [Inject] private FluxManager _fluxManager;
        [Inject] private SocialApiManager _socialApiManager;

        protected override bool IsUseAssetLoader => false;

        public List<FriendInfo> LoadAllFriends()
        {
            var facebook = _socialApiManager.getSocialApi(SocialTypes.VendorType.Facebook);
            if (facebook == null || !facebook.IsActive || !_fluxManager.IsOnline)
                return new List<FriendInfo>();
            return MamutServer.GetFriends(_fluxManager.GetFluxAppUID())
                .Select(id => new FriendInfo(id, CommonDataOf(id), new FriendSocialData(id))).ToList();
        }

        /// <summary>The friend with this user id, or null when they are not a friend.</summary>
        public FriendInfo GetFriend(string id)
        {
            return LoadAllFriends().Find(f => f.Id == id);
        }

        private static FluxCommonData CommonDataOf(string id)
        {
            return MamutServer.GetData(id).TryGetValue("Common", out var json)
                ? (FluxCommonData)JsonSupport.Deserialize<SerializableData>(json)
                : new FluxCommonData();
        }
    }
}
