namespace com.calnero.quests
{
    /// <summary>
    /// Told by the quest manager whenever a quest changes state.
    /// </summary>
    public interface IQuestSubscriber
    {
        void QuestRefreshed(ActiveQuest quest);
    }
}
