using System.Collections.Generic;

namespace FluxCore.Social
{
    /// <summary>A listener MessageManager tells about messages that arrived and messages sent.</summary>
    public interface IMessageSubscriber
    {
        void MessageArrived(List<FluxMessageInfo> messageList);

        void MessageSent(FluxMessageBase message, string toFriend, FluxMessageType messageType);
    }
}
