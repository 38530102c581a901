namespace FluxCore.Social
{
    /// <summary>What a message between players carries.</summary>
    public enum FluxMessageType
    {
        GIFTING,
        GIFTING_REQUEST,
        Newspaper
    }
}
