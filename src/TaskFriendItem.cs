using FluxCore.Social;
using TMPro;
using UnityEngine;

/// <summary>
/// A player in the friends list: their picture, name and level; the player's own row is marked.
/// </summary>
public class TaskFriendItem : MonoBehaviour
{
    [SerializeField] private SocialFriendAvatar Avatar;
    [SerializeField] private TextMeshProUGUI NameText;
    [SerializeField] private TextMeshProUGUI LevelText;
    [SerializeField] private GameObject SelfMarker;

    public void Init(FriendInfo friend, bool isSelf)
    {
        Avatar.SetData(friend);
        NameText.text = friend.CommonData.Name;
        LevelText.text = friend.CommonData.Level.ToString();
        SelfMarker.SetActive(isSelf);
    }
}
