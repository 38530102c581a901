namespace FluxCore
{
    /// <summary>
    /// How much a log matters. A log is written when its priority reaches the level set for its
    /// kind; None as a level turns that kind off. Lower and upper case names of one step are equal.
    /// </summary>
    public enum LogPriority
    {
        None = 0,
        low = 1,
        LOW = 1,
        medium = 2,
        NORMAL = 2,
        HIGH = 3,
        ERROR = 4,
        Critical = 5,
        MAXIMUM = 6,
        RealTime = 7
    }
}
