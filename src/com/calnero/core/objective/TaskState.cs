namespace com.calnero.core.objective
{
    /// <summary>
    /// Where a task stands: started, ready to complete, counting down or timed up (timed tasks),
    /// done by the player, and closed. The map indicator names the two timed states by what it
    /// shows: IN_PROGRESS while counting down, WAITING_FOR_COLLECT once the time is up.
    /// </summary>
    public enum TaskState
    {
        Started,
        Completable,
        Countdown,
        Timeup,
        Done,
        TaskCompleted,
        IN_PROGRESS = Countdown,
        WAITING_FOR_COLLECT = Timeup
    }
}
