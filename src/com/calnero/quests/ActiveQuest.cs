using System.Collections.Generic;
using com.calnero.core.objective;

namespace com.calnero.quests
{
    /// <summary>
    /// The live state of a quest. Its definition and tasks are looked up by Id, so an entry made
    /// with only an Id is complete. State changes are reported to the quest manager, which saves
    /// and tells its subscribers.
    /// </summary>
    public class ActiveQuest : ActiveObjective
    {
        private readonly QuestManager _questManager;
        private List<ActiveTask> _activeTaskList;

        public int Id;
        public QuestStateType QuestState;
        public bool Deleted;

        public ActiveQuest(QuestManager questManager)
        {
            _questManager = questManager;
        }

        public Quest questInfo
        {
            get { return _questManager.questCollection.FindQuestById(Id); }
        }

        /// <summary>
        /// Made from the quest's tasks on first use, each task through the TaskFactory.
        /// </summary>
        public override List<ActiveTask> ActiveTaskList
        {
            get
            {
                if (_activeTaskList == null)
                {
                    _activeTaskList = new List<ActiveTask>();
                    foreach (var taskInfo in questInfo.Tasks)
                    {
                        _activeTaskList.Add(TaskFactory.Create(taskInfo, this));
                    }
                }
                return _activeTaskList;
            }
        }

        /// <summary>
        /// The saved states of the tasks, by task id.
        /// </summary>
        public Dictionary<int, TaskState> TaskDetails
        {
            get
            {
                var details = new Dictionary<int, TaskState>();
                foreach (var task in ActiveTaskList)
                {
                    details[task.TaskId] = task.State;
                }
                return details;
            }
        }

        public bool IsRunning()
        {
            return QuestState == QuestStateType.QuestAvailable || QuestState == QuestStateType.QuestAccepted;
        }

        public bool IsCompleted()
        {
            return QuestState == QuestStateType.QuestCompleted;
        }

        public bool IsEndedCompletely()
        {
            return QuestState == QuestStateType.QuestEndedCompletely;
        }

        public bool IsDeleted()
        {
            return Deleted;
        }

        public void ChangeState(QuestStateType state)
        {
            QuestState = state;
            _questManager.QuestStateChanged(this);
        }

    }
}
