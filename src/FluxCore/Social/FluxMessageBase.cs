namespace FluxCore.Social
{
    /// <summary>The content of a message between players; each kind of message is a subclass.</summary>
    public abstract class FluxMessageBase
    {
    }
}
