using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.objective;
using com.calnero.managers;
using com.calnero.requirements;
using FluxCore.Adaptors;
using FluxCore.DataGenerator;
using Zenject;

namespace com.calnero.quests
{
    /// <summary>
    /// Offers quests whose requirements are met, keeps their quest and task states, saves them in
    /// the "Quests" data and tells subscribers about every quest and task change.
    /// </summary>
    public class QuestManager : ZenjectBaseManager<QuestManager>
    {
        private const string DataKey = "Quests";

        [Inject] private DataManager _dataManager;
        [Inject] private IRequirementController _requirementController;
        /// <summary>Quests it accepts are saved as active; the rest as completed.</summary>
        [Inject] private Predicate<ActiveQuest> _activeQuestFilter;
        [Inject(Id = "DeleteEndedQuests")] private bool _deleteEndedQuests;
        /// <summary>Deleted quests keep no task states in the save.</summary>
        [Inject(Id = "RemoveDeletedQuestState")] private bool _removeDeletedQuestState;

        public QuestCollection questCollection;
        public ActiveQuestCollection activeQuestCollection = new ActiveQuestCollection();

        public event Action<ActiveTask> TaskRefreshed;

        private readonly List<IQuestSubscriber> _subscribers = new List<IQuestSubscriber>();

        protected override bool CanInitialize()
        {
            return base.CanInitialize() && _dataManager.IsReady();
        }

        protected override IEnumerator PreloadAssets()
        {
            ReadCollection<QuestCollection>(DataKey, collection => { questCollection = collection; });
            yield return WaitForAssets();
        }

        protected override IEnumerator InitializeManager()
        {
            LoadData();
            SetManagerReady();
            yield break;
        }

        public void AddDelegate(IQuestSubscriber subscriber)
        {
            if (!_subscribers.Contains(subscriber))
                _subscribers.Add(subscriber);
        }

        public void RemoveDelegate(IQuestSubscriber subscriber)
        {
            _subscribers.Remove(subscriber);
        }

        /// <summary>
        /// Ids of the quests offered but not accepted yet.
        /// </summary>
        public List<int> GetNewQuestIds()
        {
            return activeQuestCollection.ActiveQuestList.Where(q => q.QuestState == QuestStateType.QuestAvailable).Select(q => q.Id).ToList();
        }

        /// <summary>
        /// Offers every quest not offered yet whose requirements are all met; true when any was.
        /// </summary>
        public bool CheckForNewAvailableQuests()
        {
            var newQuests = questCollection.QuestList.FindAll(quest =>
                activeQuestCollection.FindQuestById(quest.Id) == null &&
                quest.Requirements.TrueForAll(_requirementController.IsRequirementMet));

            foreach (var quest in newQuests)
            {
                var activeQuest = new ActiveQuest(this) { Id = quest.Id };
                activeQuestCollection.ActiveQuestList.Add(activeQuest);
                activeQuest.ChangeState(QuestStateType.QuestAvailable);
            }

            return newQuests.Count > 0;
        }

        public void AcceptQuest(ActiveQuest quest)
        {
            quest.ChangeState(QuestStateType.QuestAccepted);
        }

        public void SetTaskState(ActiveTask task, TaskState state)
        {
            task.State = state;
            Save();
            if (TaskRefreshed != null)
                TaskRefreshed(task);
        }

        /// <summary>
        /// Marks the task done. Finishing the last task completes the quest before the task is
        /// reported, and ends it (deleting it when so set) after.
        /// </summary>
        public void FinishTask(ActiveTask task)
        {
            var quest = (ActiveQuest)task.activeObjective;
            task.State = TaskState.Done;
            bool isQuestDone = quest.ActiveTaskList.TrueForAll(t => t.IsCompleted());

            if (isQuestDone)
                quest.ChangeState(QuestStateType.QuestCompleted);

            SetTaskState(task, TaskState.Done);

            if (isQuestDone)
            {
                quest.Deleted = _deleteEndedQuests;
                quest.ChangeState(QuestStateType.QuestEndedCompletely);
            }
        }

        /// <summary>
        /// Called by a quest whose state changed.
        /// </summary>
        public void QuestStateChanged(ActiveQuest quest)
        {
            Save();
            foreach (var subscriber in _subscribers.ToList())
            {
                subscriber.QuestRefreshed(quest);
            }
        }

        /// <summary>
        /// Active quests are stored as their quest state followed by their task states; the others
        /// by completion time, plus their states unless they are deleted and those are dropped.
        /// </summary>
        protected override void SaveData(bool isImmediate = false)
        {
            var data = _dataManager.GetData<FluxQuestsData>(DataKey);
            data.Quests.Clear();
            foreach (var quest in activeQuestCollection.ActiveQuestList)
            {
                string id = quest.Id.ToString();
                bool isActive = _activeQuestFilter(quest);
                if (!isActive && !data.CompletedQuests.ContainsKey(id))
                    data.CompletedQuests[id] = Timestamp.GetServerTimeInSeconds();
                if (isActive || !(quest.IsDeleted() && _removeDeletedQuestState))
                {
                    var states = new List<int> { (int)quest.QuestState };
                    states.AddRange(quest.ActiveTaskList.Select(t => (int)t.State));
                    data.Quests[id] = states;
                }
            }
            _dataManager.SetData(DataKey, data, isImmediate);
        }

        protected override void LoadData()
        {
            var data = _dataManager.GetData<FluxQuestsData>(DataKey);
            activeQuestCollection.ActiveQuestList.Clear();
            foreach (var id in data.CompletedQuests.Keys)
            {
                activeQuestCollection.ActiveQuestList.Add(new ActiveQuest(this)
                {
                    Id = int.Parse(id),
                    QuestState = QuestStateType.QuestEndedCompletely,
                    Deleted = _deleteEndedQuests
                });
            }
            foreach (var pair in data.Quests)
            {
                var quest = activeQuestCollection.FindQuestById(int.Parse(pair.Key));
                if (quest == null)
                {
                    quest = new ActiveQuest(this) { Id = int.Parse(pair.Key), QuestState = (QuestStateType)pair.Value[0] };
                    activeQuestCollection.ActiveQuestList.Add(quest);
                }
                var tasks = quest.ActiveTaskList;
                for (int i = 0; i < tasks.Count && i + 1 < pair.Value.Count; i++)
                {
                    tasks[i].State = (TaskState)pair.Value[i + 1];
                }
            }
        }
    }
}
