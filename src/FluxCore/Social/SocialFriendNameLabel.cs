using com.calnero.localization.ui;
using UnityEngine;

namespace FluxCore.Social
{
    /// <summary>
    /// A localized text that names a friend, through the "Name" replacement.
    /// </summary>
    public class SocialFriendNameLabel : MonoBehaviour
    {
        [SerializeField] private LocalizedLabelUI Label;

        private FriendInfo _friend;

        public void SetData(FriendInfo friend)
        {
            _friend = friend;
        }

        public void SetTranslationKey(string key)
        {
            Label.SetLocalizationTextKey(key, new[] { "Name", _friend.CommonData.Name });
        }
    }
}
