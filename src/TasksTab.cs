using com.calnero.core.objective;
using com.calnero.quests;
using UnityEngine;
using Zenject;

/// <summary>
/// The to-do list of the tasks popup: the running quests and the task each is on.
/// </summary>
public class TasksTab : BaseTab
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private PopupManager _popupManager;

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

        var quest = quests[Random.Range(0, quests.Count)];
        if (quest.QuestState == QuestStateType.QuestAvailable)
            _extendedQuestManager.AcceptQuest(quest);

        var task = _extendedQuestManager.GetActiveTask(quest);
        _extendedQuestManager.RefreshTimedTaskStatus(task);
        if (task.State == TaskState.Countdown)
            return false;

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
