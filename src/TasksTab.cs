using com.calnero.core.objective;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.quests;
using UnityEngine;
using Zenject;

/// <summary>
/// The to-do list of the tasks popup: the running quests and the task each is on.
/// </summary>
public class TasksTab : BaseTab, IQuestSubscriber
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private QuestManager _questManager;
    [Inject] private PopupManager _popupManager;
    [Inject] private InventoryManager _inventoryManager;

    [SerializeField] private TaskItem TaskItemPrefab;
    [SerializeField] private Transform TaskList;

    /// <summary>
    /// Lists the current task of each running quest with its cost: the X stars of its name. A task
    /// that ends a quest has its scenes play before the next quest is offered, so the list follows
    /// the quests while the tab is shown.
    /// </summary>
    private void OnEnable()
    {
        _questManager.AddDelegate(this);
        ShowTasks();
    }

    private void OnDisable()
    {
        _questManager.RemoveDelegate(this);
    }

    public void QuestRefreshed(ActiveQuest quest)
    {
        ShowTasks();
    }

    private void ShowTasks()
    {
        foreach (Transform item in TaskList)
            Destroy(item.gameObject);
        foreach (var quest in _extendedQuestManager.GetActiveQuests(q => q.IsRunning()))
        {
            var task = _extendedQuestManager.GetActiveTask(quest);
            int cost = int.Parse(task.TaskInfo.TaskParameters.Find(p => p.Key == PayXStar.XParameterName).Value);
            Instantiate(TaskItemPrefab, TaskList, false).Init(task.TaskInfo.Description, cost, () =>
            {
                DoTask(quest, cost);
                ShowTasks();
            });
        }
    }

    /// <summary>
    /// Does the current task of a running quest picked at random, accepting the quest first. A timed
    /// task starts its countdown, shown in the timed task popup, which brings this tab back when it
    /// closes; once its time is up it is collected. False when there was nothing to do.
    /// </summary>
    public bool DoRandomTask()
    {
        var quests = _extendedQuestManager.GetActiveQuests(q => q.IsRunning());
        if (quests.Count == 0)
            return false;

        return DoTask(quests[Random.Range(0, quests.Count)], 0);
    }

    /// <summary>
    /// Does the quest's current task, paying its cost in stars first unless its time is up; with
    /// too few stars the player is offered a level instead.
    /// </summary>
    private bool DoTask(ActiveQuest quest, int cost)
    {
        if (quest.QuestState == QuestStateType.QuestAvailable)
            _extendedQuestManager.AcceptQuest(quest);

        var task = _extendedQuestManager.GetActiveTask(quest);
        _extendedQuestManager.RefreshTimedTaskStatus(task);
        if (task.State == TaskState.Countdown)
            return false;

        if (task.State != TaskState.Timeup && !_inventoryManager.Process(new ExchangeData(ExchangeType.Score, 2, -cost), 200201, task.TaskId))
        {
            _popupManager.Hide<TasksPopup>();
            _popupManager.Show<NoStarPopup>();
            return false;
        }

        if (task is PayXStarWaitYMinute && task.State != TaskState.Timeup)
        {
            _popupManager.Hide<TasksPopup>();
            _extendedQuestManager.StartQuestTimer(task, () => _popupManager.Show<TimedTaskPopup>().Init(task, true));
            return true;
        }

        _extendedQuestManager.CompleteTask(task);
        return true;
    }
}
