using com.calnero.requirements;
using Zenject;

namespace com.calnero.quests
{
    /// <summary>
    /// A quest requirement is the id of another quest; it is met once that quest is completed.
    /// </summary>
    public class QuestRequirementController : IRequirementController
    {
        [Inject] private QuestManager _questManager;

        public bool IsRequirementMet(string requirement)
        {
            var quest = _questManager.activeQuestCollection.FindQuestById(int.Parse(requirement));
            return quest != null && (quest.IsCompleted() || quest.IsEndedCompletely());
        }
    }
}
