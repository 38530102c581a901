/*
 * Groups incoming life requests into one inbox row. Start resolves each sender to a friend,
 * dropping senders the friend manager returns null for, names the first friend and shows up to
 * DisplayAvatarCount avatars. Send answers every request at once and removes the row. SetData must
 * run before Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluxCore.DataGenerator;
using FluxCore.Social;
using TMPro;
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class InboxItemLifeRequest : MonoBehaviour
{
    [Inject]
    private FriendManager _friendManager;

    [Inject]
    private SocialInteractionManager _socialInteractionManager;

    [SerializeField]
    protected TextMeshProUGUI CountLabel;

    [SerializeField]
    protected SocialFriendNameLabel MessageLabel;

    [SerializeField]
    protected Button SendButton;
    [SerializeField]
    protected Transform AvatarContainer;
    [SerializeField]
    protected int DisplayAvatarCount;

    [Header("Prefabs")]
    [SerializeField]
    protected SocialFriendAvatar AvatarPrefab;

    private List<FluxMessageInfo> _giftRequestMessages;
    private List<FriendInfo> _giftFriendInfos;

    protected void Start()
    {
        SendButton.onClick.AddListener(OnSendButtonClicked);

        _giftFriendInfos = _giftRequestMessages.Select(g => _friendManager.GetFriend(g.senderId))
            .Where(f => !(f is null)).ToList();

        
        // This counts messages, while the singular/plural key below counts resolved friends, so
        // the two can differ when a sender is unknown. At least one friend must resolve for the
        // [0] lookup.
        CountLabel.text = _giftRequestMessages.Count.ToString();
  
        MessageLabel.SetData(_giftFriendInfos[0]);
        MessageLabel.SetTranslationKey(_giftFriendInfos.Count == 1
            ? "ui.popup.tasks.tab.inbox.request.label.singular"
            : "ui.popup.tasks.tab.inbox.request.label.plural");

        // For example, DisplayAvatarCount 3 shows 3 avatars when there are 5 friends, and 2
        // avatars when there are 2.
        for (int i = 0, count = Mathf.Min(DisplayAvatarCount, _giftFriendInfos.Count); i < count; i++)
        {
            FriendInfo info = _giftFriendInfos[i];

            SocialFriendAvatar avatar = Instantiate(AvatarPrefab, AvatarContainer);
            avatar.SetData(info);
        }
    }

    private void OnSendButtonClicked()
    {
        _socialInteractionManager.AcceptAllGiftRequests(_giftRequestMessages);
        Destroy(gameObject);
    }

    public void SetData(List<FluxMessageInfo> giftRequestMessages)
    {
        _giftRequestMessages = giftRequestMessages;
    }
}
