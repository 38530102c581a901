namespace FluxCore.Social
{
    /// <summary>A received message: who sent it, its kind and content, and its state, which MessageManager.Save sends back.</summary>
    public class FluxMessageInfo
    {
        public string Id;
        public string senderId;
        public FluxMessageType MessageType;
        public FluxMessageBase Message;

        public MessageState State { get; private set; }

        /// <summary>Whether the state changed since it was last saved to the server.</summary>
        public bool IsStateChanged { get; set; }

        public FluxMessageInfo(string id, string senderId, FluxMessageType messageType, FluxMessageBase message, MessageState state)
        {
            Id = id;
            this.senderId = senderId;
            MessageType = messageType;
            Message = message;
            State = state;
        }

        public void ChangeState(MessageState state)
        {
            if (State == state)
                return;
            State = state;
            IsStateChanged = true;
        }
    }
}
