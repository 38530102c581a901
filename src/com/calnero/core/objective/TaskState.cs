namespace com.calnero.core.objective
{
    /// <summary>
    /// Where a task stands: started, ready to complete, counting down or timed up (timed tasks),
    /// done by the player, and closed. IN_PROGRESS and WAITING_FOR_COLLECT are the timed-task marker
    /// states the map indicator shows.
    /// </summary>
    public enum TaskState
    {
        Started,
        Completable,
        Countdown,
        Timeup,
        Done,
        TaskCompleted,
        IN_PROGRESS,
        WAITING_FOR_COLLECT
    }
}
