namespace FluxCore
{
    /// <summary>Action ids of the spin feature's logs.</summary>
    public enum SpinLogActions
    {
        REMIND = 200300
    }
}
