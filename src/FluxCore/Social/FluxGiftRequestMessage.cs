namespace FluxCore.Social
{
    /// <summary>A request to a friend to send a gift (a life, GiftType 0).</summary>
    public class FluxGiftRequestMessage : FluxMessageBase
    {
        public string ReceiverId;
        public int GiftType;

        public FluxGiftRequestMessage(string receiverId)
        {
            ReceiverId = receiverId;
        }
    }
}
