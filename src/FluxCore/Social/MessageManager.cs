using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluxCore.DataGenerator;
using GameServer;
using UnityEngine;
using Zenject;

namespace FluxCore.Social
{
    /// <summary>
    /// The player's messages from other players, fetched from the server once the Flux client is
    /// signed in and again every FetchPeriod seconds. New messages are announced through
    /// MessageArrived and to the subscribers; state changes and removals go back to the server on
    /// Save. Offline there are no messages.
    /// </summary>
    public class MessageManager : MonoBehaviour, IManager
    {
        private const float FetchPeriod = 30f;

        [Inject] private FluxManager _fluxManager;

        public event Action<List<FluxMessageInfo>> MessageArrived;

        private readonly List<IMessageSubscriber> _subscribers = new List<IMessageSubscriber>();
        private readonly List<FluxMessageInfo> _messages = new List<FluxMessageInfo>();
        private readonly List<string> _removedIds = new List<string>();
        private bool _isReady;

        private IEnumerator Start()
        {
            yield return new WaitUntil(_fluxManager.IsReady);
            _isReady = true;
            while (_fluxManager.IsOnline)
            {
                Fetch();
                yield return new WaitForSecondsRealtime(FetchPeriod);
            }
        }

        private void Fetch()
        {
            var arrived = new List<FluxMessageInfo>();
            foreach (var message in MamutServer.GetMessages(_fluxManager.GetFluxAppUID()))
            {
                var state = (MessageState)message.State;
                if (state == MessageState.ACCEPTED || state == MessageState.DELETED || _removedIds.Contains(message.Id)
                    || _messages.Any(m => m.Id == message.Id))
                    continue;
                var info = new FluxMessageInfo(message.Id, message.SenderId, (FluxMessageType)message.Type,
                    JsonSupport.Deserialize<FluxMessageBase>(message.Body), state);
                _messages.Add(info);
                arrived.Add(info);
            }
            if (arrived.Count == 0)
                return;
            MessageArrived?.Invoke(arrived);
            foreach (var subscriber in _subscribers.ToList())
                subscriber.MessageArrived(arrived);
        }

        public bool IsReady()
        {
            return _isReady;
        }

        public void AddDelegate(IMessageSubscriber subscriber)
        {
            _subscribers.Add(subscriber);
        }

        public void RemoveDelegate(IMessageSubscriber subscriber)
        {
            _subscribers.Remove(subscriber);
        }

        /// <summary>The listed messages of a kind (not accepted or deleted), oldest first.</summary>
        public List<FluxMessageInfo> GetMessages(FluxMessageType messageType)
        {
            return _messages.Where(m => m.MessageType == messageType && m.State != MessageState.ACCEPTED
                && m.State != MessageState.DELETED).ToList();
        }

        /// <summary>Takes a message off the list; the server forgets it on the next Save, or now when immediate.</summary>
        public void RemoveMessage(FluxMessageInfo message, bool immediate = false)
        {
            _messages.Remove(message);
            _removedIds.Add(message.Id);
            if (immediate)
                Save();
        }

        /// <summary>Sends the state changes and removals to the server.</summary>
        public void Save()
        {
            if (!_fluxManager.IsOnline)
                return;
            foreach (var message in _messages.Where(m => m.IsStateChanged))
            {
                MamutServer.SetMessageState(message.Id, (int)message.State);
                message.IsStateChanged = false;
            }
            foreach (var id in _removedIds)
                MamutServer.DeleteMessage(id);
            _removedIds.Clear();
        }

        /// <summary>Sends a message to a friend; callback gets the sent message's id, or null offline.</summary>
        public void SendMessage(FluxMessageBase message, string toFriend, FluxMessageType messageType, Action<object> callback = null)
        {
            string id = null;
            if (_fluxManager.IsOnline)
            {
                id = MamutServer.SendMessage(_fluxManager.GetFluxAppUID(), toFriend, (int)messageType,
                    JsonSupport.Serialize(message)).Id;
                foreach (var subscriber in _subscribers.ToList())
                    subscriber.MessageSent(message, toFriend, messageType);
            }
            callback?.Invoke(id);
        }
    }
}
