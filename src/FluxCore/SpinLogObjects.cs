namespace FluxCore
{
    /// <summary>What a spin log action concerns, logged as the action's value.</summary>
    public enum SpinLogObjects
    {
        NOTIFICATION = 1
    }
}
