namespace FluxCore.Social
{
    /// <summary>A gift (a life, GiftType 0) sent to a friend.</summary>
    public class FluxGiftMessage : FluxMessageBase
    {
        public string ReceiverId;
        public int GiftType;

        public FluxGiftMessage(string receiverId)
        {
            ReceiverId = receiverId;
        }
    }
}
