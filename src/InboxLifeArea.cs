/*
 * Lists the player's life-related inbox messages: one row for all gift requests, rows of up to
 * five received gifts, and an NPC reward row when it is ready. Start fetches the Facebook API,
 * subscribes UpdateState to login success and runs it once; OnDestroy unsubscribes. Messages are
 * switched to the deleted state and saved before their rows are made. The empty placeholder
 * follows whatever children the list parent ends up with.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using FluxCore.DataGenerator;
using FluxCore.Social;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using SocialTypes = FluxCore.Social.SocialTypes;

public class InboxLifeArea : MonoBehaviour
{
    [Inject]
    private FriendManager _friendManager;

    [Inject]
    private SocialApiManager _socialApiManager;

    [Inject]
    private SocialInteractionManager _socialInteractionManager;

    [Inject]
    private BadgeManager _badgeManager;
    
    [Inject]
    private MessageManager _messageManager;

    [Inject]
    private InboxLifeManager _inboxLifeManager;

    [SerializeField]
    protected Transform ListItemParent;

    [Header("Container")]
    [SerializeField]
    protected GameObject EmptyContainer;

    [SerializeField]
    protected GameObject NotConnectedContainer;

    [SerializeField]
    protected GameObject ListContainer;

    [SerializeField]
    protected GameObject EmptyContainerLabel2;

    [Header("Prefabs")]
    [SerializeField]
    protected InboxItemLifeRequest LifeRequestPrefab;

    [SerializeField]
    protected InboxItemLifeReceived LifeReceivedPrefab;

    [SerializeField]
    private InboxItemNPCLifeReceived NPCLifeReceivedPrefab;
    
    private SocialApi _socialApi;

    protected void Start()
    {
        _socialApi = _socialApiManager.getSocialApi(SocialTypes.VendorType.Facebook);
        // Without the API an error is logged and all three containers are hidden. In this case the
        // badge is not cleared and the event is not subscribed.
        if (_socialApi == null)
        {
            LogManager.sendLogErrorEvent("Facebook is disabled!!!", FluxCore.LogPriority.Critical);
            NotConnectedContainer.SetActive(false);
            EmptyContainer.SetActive(false);
            ListContainer.SetActive(false);
            return;
        }
        _socialApi.OnLoginSuccess += UpdateState;

        _badgeManager.ClearBadge("taskpopup.inbox");
        UpdateState();
    }

    private void OnDestroy()
    {
        if (_socialApi != null)
        {
            _socialApi.OnLoginSuccess -= UpdateState;
        }
    }

    /// <summary>
    /// All gift requests share one row; with an empty list no row is made.
    /// </summary>
    private void LoadGiftRequests(List<FluxMessageInfo> giftRequests)
    {
        if (giftRequests.Count == 0)
        {
            return;
        }

        var lifeRequest = Instantiate(LifeRequestPrefab, ListItemParent);
        lifeRequest.SetData(giftRequests);
    }

    private void LoadGifts(List<FluxMessageInfo> gifts)
    {
        if (gifts.Count == 0)
        {
            return;
        }

        // Captured by the grouping key so each gift takes the next index. For 12 gifts, indexes
        // 0–4 map to key 0, 5–9 to 1 and 10–11 to 2, giving rows of 5, 5 and 2.
        var index = 0;

        // GroupBy yields groups in order of each key's first appearance, so rows follow the
        // message order.
        var giftGroups = gifts.GroupBy(g => index++/5);
        foreach (var group in giftGroups)
        {
            var lifeReceived = Instantiate(LifeReceivedPrefab, ListItemParent);
            lifeReceived.SetData(group.ToList());
        }
    }

    private void UpdateState()
    {
        // When not connected, old items are not cleared and gifts are not loaded; only the NPC
        // reward can be added, where no row of it is listed yet.
        if (_socialApi.IsActive == false || _socialApi.isReconnectNeeded)
        {
            NotConnectedContainer.SetActive(true);
        }
        else
        {
            NotConnectedContainer.SetActive(false);
            EmptyContainerLabel2.SetActive(true);
            (ListContainer.transform as RectTransform).sizeDelta = Vector2.zero;

            // Messages are fetched only when at least one friend is loaded; otherwise the
            // connected state adds no message rows.
            if (_friendManager.LoadAllFriends().Count > 0)
            {
                List<FluxMessageInfo> giftRequests = _socialInteractionManager.GetGiftRequestMessages();
                List<FluxMessageInfo> gifts = _socialInteractionManager.GetGiftMessages();

                // Every fetched message is marked deleted and the change is saved before any row
                // is built from it.
                giftRequests.ForEach(messageInfo => messageInfo.ChangeState(MessageState.DELETED));
                gifts.ForEach(messageInfo => messageInfo.ChangeState(MessageState.DELETED));

                _messageManager.Save();

                LoadGiftRequests(giftRequests);
                LoadGifts(gifts);
            }
        }
        
        // The child check keeps a repeat call, from a later login success, from adding a second
        // NPC reward row.
        if (_inboxLifeManager.IsRewardReady() && ListItemParent.GetComponentsInChildren<InboxItemNPCLifeReceived>().Length == 0)
        {
            Instantiate(NPCLifeReceivedPrefab, ListItemParent);
        }

        // Counts every child of the list parent, including rows left from an earlier call.
        EmptyContainer.SetActive(ListItemParent.childCount == 0);
    }
}
