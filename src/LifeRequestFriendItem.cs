using System;
using FluxCore.Social;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend in the life request list, with a toggle that selects them.
/// </summary>
public class LifeRequestFriendItem : MonoBehaviour
{
    [SerializeField] private Toggle SelectToggle;
    [SerializeField] private SocialFriendAvatar Avatar;
    [SerializeField] private TextMeshProUGUI NameText;

    private FriendInfo _friend;

    /// <summary>Raised with the friend and whether they are now selected.</summary>
    public event Action<FriendInfo, bool> OnSelect;

    public void SetData(FriendInfo friend)
    {
        _friend = friend;
        Avatar.SetData(friend);
        NameText.text = friend.CommonData.Name;
        SelectToggle.onValueChanged.AddListener(isOn => OnSelect?.Invoke(_friend, isOn));
    }

    public bool IsSelected()
    {
        return SelectToggle.isOn;
    }

    public void SetState(bool isSelected)
    {
        SelectToggle.isOn = isSelected;
    }

    public FriendInfo GetFriendInfo()
    {
        return _friend;
    }
}
