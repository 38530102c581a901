namespace com.calnero.quests
{
    /// <summary>
    /// A quest is offered (available), taken by the player (accepted), has all its tasks done
    /// (completed) and is then closed (ended completely).
    /// </summary>
    public enum QuestStateType
    {
        QuestAvailable,
        QuestAccepted,
        QuestCompleted,
        QuestEndedCompletely
    }
}
