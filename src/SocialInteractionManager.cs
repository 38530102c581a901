/*
 * Tracks daily life gifting between friends: which friends the player has sent gifts or gift
 * requests to and whose gifts have been accepted, all kept in one SocialInteractionData object. A
 * TmpCounterHelper loads that object at startup, saves it, and is given a reset callback that
 * clears it. Once subscribed, the manager has MessageManager call MessageArrived, and it answers
 * incoming messages by firing SignalBus signals. Read methods filter message lists by sender, gift
 * type, friendship and the stored lists, while accept and send methods change message state,
 * update the lists and save. Initialization waits until the friend, message and configuration
 * managers report ready.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using FluxCore;
using FluxCore.DataGenerator;
using FluxCore.Social;
using UnityEngine;
using Zenject;

public class SocialInteractionManager : ZenjectBaseManager<SocialInteractionManager>, IMessageSubscriber
{
    /// <summary>
    /// Compared against the int GiftType carried by messages; only Life is handled, so any other
    /// value is ignored by the read and accept methods.
    /// </summary>
    public enum GiftTypes
    {
        Life = 0
    }

    [Inject] GameConfigurationManager _gameConfigurationManager;
    [Inject] FriendManager _friendManager;
    [Inject] MessageManager _messageManager;
    [Inject] SignalBus _signalBus;

    /// <summary>
    /// Key under which the counter helper syncs the gifting data.
    /// </summary>
    const string TMPDATA_SYNCER_GIFTING = "gifts";
    [Inject] TmpCounterHelper _giftCounterHelper;

    /// <summary>
    /// Length of one gifting period in seconds, passed to the counter helper.
    /// </summary>
    int _giftRewardPeriodTotalSeconds;
    /// <summary>
    /// Holds the loaded data when loading succeeds; on a load error it stays the empty instance
    /// created in InitializeManager.
    /// </summary>
    SocialInteractionData _socialInteractionData;

    protected override bool IsUseAssetLoader => false;

    protected override bool CanInitialize()
    {
        // InitializeManager reads configuration and Subscribe registers with the message manager,
        // so all three must be ready first.
        return base.CanInitialize() && _friendManager.IsReady() && _messageManager.IsReady() && _gameConfigurationManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        // Falls back to 86400 seconds (24 hours) when the configuration has no GiftingPeriod
        // value.
        _giftRewardPeriodTotalSeconds = _gameConfigurationManager.GetIntConfiguration("GiftingPeriod", 86400);

        // Set by either load callback, so the coroutine resumes after a success or an error.
        var giftLoadEnd = false;
        // Created before the helper is set up so the reset callback and a failed load still have
        // an object to work on.
        _socialInteractionData = new SocialInteractionData();
        _giftCounterHelper.Initialize(this, _giftRewardPeriodTotalSeconds, TMPDATA_SYNCER_GIFTING, () =>
        {
            _socialInteractionData.ResetData();
        });

        _giftCounterHelper.Load<SocialInteractionData>((sData) =>
        {
            _socialInteractionData = sData;
            giftLoadEnd = true;
        }, (error) =>
        {
            giftLoadEnd = true;
        });

        // Suspends the coroutine until one load callback has fired; if neither ever fires, the
        // manager never becomes ready.
        yield return new WaitUntil(() => giftLoadEnd);

        // Subscribing after the load and before SetManagerReady means message callbacks start only
        // once gifting data is in place.
        Subscribe();

        SetManagerReady();
    }

    public override void Dispose()
    {
        base.Dispose();
        CancelSubscription();
    }

    protected override void SaveData(bool isImmediate)
    {
        // The whole data object is handed to the helper whatever isImmediate is, and a log event
        // is sent when the helper reports back.
        _giftCounterHelper.SetData(_socialInteractionData, (res) =>
        {
            LogManager.sendLogEvent("Gifting Synced", LogPriority.NORMAL, "SocialInteractionManager", "SaveFluxData");
        });
    }

    public void ResetGiftTempData()
    {
        // Clears the stored gifting state through ResetData and saves right away.
        _socialInteractionData.ResetData();
        Save();
    }

    public void Subscribe()
    {
        _messageManager.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        if (_messageManager != null)
        {
            _messageManager.RemoveDelegate(this);
        }
    }

    public void MessageArrived(List<FluxMessageInfo> messageList)
    {
        // At most one GiftReceivedSignal and one GiftRequestReceivedSignal fire per batch: three
        // gifts and one request give one of each, and an empty list fires nothing.
        var hasGiftMessage = messageList.Any(m =>
        {
            return m.MessageType == FluxMessageType.GIFTING;
        });

        if (hasGiftMessage)
        {
            _signalBus.Fire<GiftReceivedSignal>();
        }

        var hasGiftRequestMessage = messageList.Any(m =>
        {
            return m.MessageType == FluxMessageType.GIFTING_REQUEST;
        });

        if (hasGiftRequestMessage)
        {
            _signalBus.Fire<GiftRequestReceivedSignal>();
        }
    }

    public void MessageSent(FluxMessageBase message, string toFriend, FluxMessageType messageType)
    {
    }

    public int GetTotalGiftMessageCount()
    {
        // Both counts come after de-duplication and filtering, so repeat messages from one sender
        // and already handled senders are not counted.
        return GetGiftMessages().Count + GetGiftRequestMessages().Count;
    }

    #region Gifting Received
    public List<FluxMessageInfo> GetGiftMessages()
    {
        var giftMessagesRaw = _messageManager.GetMessages(FluxMessageType.GIFTING);
        var giftMessagesNew = new List<FluxMessageInfo>();
        // Keeps only the first message from each sender; two gifts from A and one from B leave two
        // messages.
        giftMessagesRaw = giftMessagesRaw.GroupBy(m => m.senderId).Select(g => g.FirstOrDefault()).ToList();
        foreach (var message in giftMessagesRaw)
        {
            var msg = message.Message as FluxGiftMessage;

            if (msg == null)
                continue;

            if (msg.GiftType == (int)GiftTypes.Life)
            {
                // A sender whose gift was already accepted this period is skipped, limiting
                // acceptance to one gift per friend per period.
                if (!_socialInteractionData.giftReceivedList.Contains(message.senderId))
                {
                    giftMessagesNew.Add(message);
                }
            }
        }

        // Drops messages from senders who are not currently in the friend list.
        return giftMessagesNew.Where(m => _friendManager.GetFriend(m.senderId) != null).ToList();
    }

    public bool AcceptGift(FluxMessageInfo message)
    {
        if (message == null)
        {
            LogManager.sendLogErrorEvent("AcceptGift message is null", LogPriority.LOW);
            return false;
        }

        // Messages of another type, a non-gift payload or a non-Life gift return false with
        // nothing changed.
        if (message.MessageType == FluxMessageType.GIFTING)
        {
            var msg = message.Message as FluxGiftMessage;

            if (msg == null)
                return false;

            if (msg.GiftType == (int)GiftTypes.Life)
            {
                // The message is marked accepted and removed, and the sender recorded, before the
                // signal fires, so listeners see the updated state; AcceptGift itself does not
                // call Save.
                message.ChangeState(MessageState.ACCEPTED);
                _messageManager.RemoveMessage(message);
                _socialInteractionData.giftReceivedList.Add(message.senderId);

                _signalBus.Fire<GiftAcceptedSignal>();

                return true;
            }
        }

        return false;
    }
    #endregion

    #region Sending Gift
    public int SendGiftCount()
    {
        return _socialInteractionData.giftSentList.Count;
    }

    public bool HasGiftSend(string toFriend)
    {
        return _socialInteractionData.giftSentList.Contains(toFriend);
    }

    public List<FriendInfo> GetGiftSendableFriends()
    {
        // Friends who have not yet been sent a gift this period.
        return _friendManager.LoadAllFriends().Where(f => !HasGiftSend(f.Id)).ToList();
    }

    /// <summary>
    /// Friends already gifted are skipped inside SendGift, but GiftSendAllSignal fires once
    /// regardless, even for an empty list.
    /// </summary>
    public void SendGiftToAll(List<FriendInfo> friendList)
    {
        foreach (FriendInfo friend in friendList)
            SendGift(friend, true);

        _signalBus.Fire<GiftSendAllSignal>();
    }

    public void SendGift(string friendId, bool sendNotification = true, System.Action<object> callback = null)
    {
        var friend = _friendManager.GetFriend(friendId);
        SendGift(friend, sendNotification, callback);
    }

    /// <summary>
    /// Only the first send to a friend in a period creates a message; the id is recorded and saved
    /// at once, without waiting for the send callback.
    /// </summary>
    public void SendGift(FriendInfo toFriend, bool sendNotification = true, System.Action<object> callback = null)
    {
        var friendId = toFriend.Id;

        if (!HasGiftSend(friendId))
        {
            //Send gift message
            var giftMessage = new FluxGiftMessage(friendId);
            _messageManager.SendMessage(giftMessage, friendId, FluxMessageType.GIFTING, callback);
            _socialInteractionData.giftSentList.Add(friendId);
            Save();
        }
    }
    #endregion // Sending Gift

    #region Requesting Gift
    // Requested
    public int RequestedGiftCount()
    {
        // Number of friends asked for a gift this period.
        return _socialInteractionData.giftReqestSentList.Count;
    }

    public List<FriendInfo> GetGiftAskableFriends()
    {
        // Same filter as GetGiftSendableFriends, but checked against the request list.
        return _friendManager.LoadAllFriends().Where(f => !_socialInteractionData.giftReqestSentList.Contains(f.Id)).ToList();
    }

    public bool HasGiftRequested(string toFriend)
    {
        return _socialInteractionData.giftReqestSentList.Contains(toFriend);
    }

    /// <summary>
    /// Unlike SendGiftToAll, no signal is fired after the loop.
    /// </summary>
    public void SendGiftRequestToAll(List<FriendInfo> friendList)
    {
        foreach (FriendInfo friend in friendList)
            SendGiftRequest(friend, true);
    }

    public void SendGiftRequest(string friendId, bool sendNotification = true, System.Action<object> callback = null)
    {
        var friend = _friendManager.GetFriend(friendId);
        SendGiftRequest(friend, sendNotification, callback);
    }

    /// <summary>
    /// Mirrors SendGift: one request per friend per period, recorded and saved immediately after
    /// sending.
    /// </summary>
    public void SendGiftRequest(FriendInfo toFriend, bool sendNotification = true, System.Action<object> callback = null)
    {
        var friendId = toFriend.Id;

        if (!HasGiftRequested(friendId))
        {
            //Send gift request message
            var giftMessage = new FluxGiftRequestMessage(friendId);

            _messageManager.SendMessage(giftMessage, friendId, FluxMessageType.GIFTING_REQUEST, callback);
            _socialInteractionData.giftReqestSentList.Add(friendId);
            Save();
        }
    }
    #endregion // Requested Gift

    #region Gifting Request Received
    /// <summary>
    /// De-duplicates by sender and keeps Life requests only. It skips senders already gifted this
    /// period, since accepting their request would send nothing, and drops non-friends.
    /// </summary>
    public List<FluxMessageInfo> GetGiftRequestMessages()
    {
        var giftMessagesRaw = _messageManager.GetMessages(FluxMessageType.GIFTING_REQUEST);
        var giftMessagesNew = new List<FluxMessageInfo>();
        giftMessagesRaw = giftMessagesRaw.GroupBy(m => m.senderId).Select(g => g.FirstOrDefault()).ToList();
        foreach (var message in giftMessagesRaw)
        {
            var msg = message.Message as FluxGiftRequestMessage;

            if (msg == null)
                continue;

            if (msg.GiftType == (int)GiftTypes.Life)
            {
                if (!HasGiftSend(message.senderId))
                {
                    giftMessagesNew.Add(message);
                }
            }
        }

        return giftMessagesNew.Where(m => _friendManager.GetFriend(m.senderId) != null).ToList();
    }

    /// <summary>
    /// Each request is accepted on its own, and the individual results are discarded.
    /// </summary>
    public void AcceptAllGiftRequests(List<FluxMessageInfo> giftRequestMessages)
    {
        foreach (var message in giftRequestMessages)
        {
            AcceptGiftRequest(message);
        }
    }

    public bool AcceptGiftRequest(FluxMessageInfo message)
    {
        if (message == null)
        {
            LogManager.sendLogErrorEvent("AcceptGiftRequest message is null", LogPriority.LOW);
            return false;
        }

        if (message.MessageType == FluxMessageType.GIFTING_REQUEST)
        {
            var msg = message.Message as FluxGiftRequestMessage;

            if (msg == null)
                return false;

            if (msg.GiftType == (int)GiftTypes.Life)
            {
                // Removes the request and gifts the requester through SendGift(string), which
                // sends nothing if a gift already went out this period; GiftRequestAcceptedSignal
                // still fires.
                message.ChangeState(MessageState.ACCEPTED);
                _messageManager.RemoveMessage(message);
                SendGift(message.senderId);
                _signalBus.Fire<GiftRequestAcceptedSignal>();
                return true;
            }
        }

        return false;
    }
    #endregion // Gifting Request Received
}
