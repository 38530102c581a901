namespace FluxCore
{
    /// <summary>Reason ids logged with inventory changes the game makes by itself.</summary>
    public enum LogReason
    {
        GainLifePeriodically = 300001
    }
}
