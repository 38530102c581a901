namespace FluxCore.Social
{
    /// <summary>Where a message stands: delivered, seen in the inbox, accepted, or deleted (no longer listed).</summary>
    public enum MessageState
    {
        Delivered,
        InboxOpened,
        ACCEPTED,
        DELETED
    }
}
