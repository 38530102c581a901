/*
 * Runs the story layer on top of the quest manager. It loads the story task, story quest and
 * episode collections, fixes saved quest progress against the episode quest graphs at startup, and
 * tracks the active area, the active episode and how much of that episode is done. Once ready, it
 * handles quest and task refreshes from the quest manager, plays the pre, post, timer-start and
 * time-up cutscenes in task order, and raises area, episode and timed-task events. Timed tasks are
 * time-manager entries whose key is a prefix plus the task id, and their expiry comes back through
 * onTimeFinish. The list of already-seen cutscenes is rebuilt from the quest graphs and cached
 * until the next quest or task refresh.
 */
using com.calnero.core.objective;
using com.calnero.quests;
using com.calnero.utils;
using FluxCore.DataGenerator;
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class ExtendedQuestManager : com.calnero.managers.ZenjectBaseManager<ExtendedQuestManager>, com.calnero.quests.IQuestSubscriber, ITimeRegister, ISubscriber
{
    /// <summary>
    /// The managers below are filled by field injection, so they are null until the container
    /// injects this object; InitializeManager and its callees rely on all of them.
    /// </summary>
    [Inject]
    private FluxCore.DataGenerator.DataManager _dataManager;
    [Inject]
    private CutsceneManager _cutsceneManager;
    [Inject]
    private TimeManager _timeManager;
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private QuestManager _questManager;
    [Inject]
    private CharacterManager _characterManager;
    
    /// <summary>
    /// Story collections filled by InitializeManager before ComposeGraphs runs; the graph and
    /// lookup methods used throughout this class depend on them being loaded.
    /// </summary>
    public StoryTaskCollection StoryTasks;
    public StoryQuestCollection StoryQuests;
    private EpisodeDataCollection _episodeDataCollection;

    /// <summary>
    /// Time-manager entries for countdown tasks are keyed as this prefix plus the task id, e.g.
    /// task 42 uses "TimedTasks_42"; onTimeFinish strips the prefix to recover the id.
    /// </summary>
    private const string TimedTaskPrefix = "TimedTasks_";

    /// <summary>
    /// Cached result of GetCompletedCutSceneList, returned as the same instance while
    /// _isQuestListDirty is false.
    /// </summary>
    private List<string> _completeCutsceneList;

    /// <summary>
    /// Starts true so the first GetCompletedCutSceneList call builds the list; QuestRefreshed and
    /// TaskRefreshed set it back to true.
    /// </summary>
    private bool _isQuestListDirty = true;
    private int ActiveQuestLimit = 5;

    public int ActiveAreaNo;
    public int ActiveEpisodeNo;
    /// <summary>
    /// Sum of StoryTask.Percentage over finished tasks of the active episode;
    /// PlayPreCutsceneIfExist completes the episode once it reaches 100.
    /// </summary>
    public int EpisodeCompletePercentage;

    public event System.Action<EpisodeData, ActiveQuest> OnEpisodeComplete;
    public event System.Action<EpisodeData, ActiveQuest> OnAreaComplete;
    public event System.Action<int, ActiveQuest> OnActiveAreaChanged;
    public event System.Action<int> OnTimedTaskComplete;
    /// <summary>
    /// Raised by GameStateFree once a chain of cutscenes has ended, unless QuestCheatActive is set.
    /// </summary>
    public System.Action OnGameStateFree;
    public bool QuestCheatActive = false;

    public Sprite ActiveEpisodeImage;


    /// <summary>
    /// Initialization waits for the quest and time managers, because ComposeGraphs reads the quest
    /// manager's collections and InitializeManager rebinds timer entries.
    /// </summary>
    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _questManager.IsReady() && _timeManager.IsReady();
    }

    /// <summary>
    /// Order matters: collections must be loaded before LoadData and ComposeGraphs use them, and
    /// subscription comes after the startup reconciliation in ComposeGraphs.
    /// </summary>
    protected override IEnumerator InitializeManager()
    {
        ReadCollection<StoryTaskCollection>("StoryTasks", (collection) => {StoryTasks = collection; });
        ReadCollection<StoryQuestCollection>("StoryQuests", (collection) => { StoryQuests = collection; });
        ReadCollection<EpisodeDataCollection>("Episodes", (collection) => { _episodeDataCollection = collection; });
        yield return WaitForAssets();
        LoadData();
        ComposeGraphs();
        Subscribe();
        // Timed task countdowns saved before a restart are bound again, so one that ended
        // meanwhile times its task up on the next frame.
        _timeManager.reboundAllUnboundedTimeEntries(gameObject);
        // Save runs after readiness so the episode and area numbers that ComposeGraphs may have
        // corrected are written back.
        SetManagerReady();
        Save();
    }

    /// <summary>
    /// Restores only the active area and episode numbers; ComposeGraphs may overwrite both
    /// afterwards.
    /// </summary>
    protected override void LoadData()
    {
        var episodicQuestData = _dataManager.GetData<FluxEpisodicQuestsData>("EpisodicQuests");
        ActiveAreaNo = episodicQuestData.ActiveAreaNo;
        ActiveEpisodeNo = episodicQuestData.ActiveEpisodeNo;
    }

    /// <summary>
    /// Writes the two numbers back into the same data entry; nothing is written when that entry is
    /// missing.
    /// </summary>
    protected override void SaveData(bool isImmediate = false)
    {
        var episodicQuestData = _dataManager.GetData<FluxEpisodicQuestsData>("EpisodicQuests");
        if (episodicQuestData != null)
        {
            episodicQuestData.ActiveAreaNo = ActiveAreaNo;
            episodicQuestData.ActiveEpisodeNo = ActiveEpisodeNo;
            _dataManager.SetData("EpisodicQuests", episodicQuestData);
        }
    }

    /// <summary>
    /// Builds the episode quest graphs, then fixes the quest states and recomputes ActiveEpisodeNo,
    /// ActiveAreaNo and EpisodeCompletePercentage from what is actually running.
    /// </summary>
    private void ComposeGraphs()
    {
        TimerHelper.StartTimer(Constants.TimerKeyComposeGraph);
        StoryQuests.ComposeGraphs(_questManager.questCollection);
        //Resolves inconsistence between questManager's active and server's active
        //if user activates any quest on main screen then, server does not know anything about it, (offline progress)
        //Since it indicates start of new episode, we need to reset every quest in previous episodes
        //and handle the inconsistence here
        var completedQuestList = new List<ActiveQuest>();
        // First pass: the highest episode among running quests becomes the active episode, e.g.
        // saved episode 2 with a running quest from episode 3 moves the active episode to 3 and
        // takes its area.
        List<ActiveQuest> activeQuests = _questManager.activeQuestCollection.GetActiveQuests(q => q.IsRunning());
        foreach (var quest in activeQuests)
        {
            StoryQuest sq = StoryQuests.GetStoryQuestByQuestId(quest.Id);
            if (ActiveEpisodeNo < sq.EpisodeNo)
            {
                ActiveEpisodeNo = sq.EpisodeNo;
                ActiveAreaNo = sq.AreaNo;
            }
        }
        // Every quest in an episode before the active one is collected to be ended, and an
        // ActiveQuest record is created for any quest that has none yet.
        foreach (var kv in StoryQuests.EpisodeLastQuest)
        {
            int episodeNo = kv.Key;
            if (episodeNo<ActiveEpisodeNo)
            {
                foreach (var sq in StoryQuests.EpisodeQuestGraphs[episodeNo].UnorderedNodeList())
                {
                    ActiveQuest q = _questManager.activeQuestCollection.FindQuestById(sq.QuestId);
                    if (q == null)
                    {
                        q = new ActiveQuest(_questManager) { Id = sq.QuestId };
                        _questManager.activeQuestCollection.ActiveQuestList.Add(q);
                    }
                    if (!q.IsCompleted() && !q.IsEndedCompletely()) completedQuestList.Add(q);
                }
            }
        }
        // Second pass: for each running quest not already collected, the quests on its path to the
        // root of its own episode graph are collected as well.
        activeQuests = _questManager.activeQuestCollection.GetActiveQuests(activeQuest => activeQuest.IsRunning());
        foreach (var quest in activeQuests)
        {
            if (completedQuestList.Contains(quest)) continue;
            StoryQuest sq = StoryQuests.GetStoryQuestByQuestId(quest.Id);
            List<StoryQuest> traceBackQuests = StoryQuests.EpisodeQuestGraphs[sq.EpisodeNo].ListToRoot(sq);
            foreach (var storyQuest in traceBackQuests)
            {
                ActiveQuest q = _questManager.activeQuestCollection.FindQuestById(storyQuest.QuestId);
                if (q == null)
                {
                    q = new ActiveQuest(_questManager) { Id = storyQuest.QuestId };
                    _questManager.activeQuestCollection.ActiveQuestList.Add(q);
                }
                if (!q.IsCompleted() && !q.IsEndedCompletely()) completedQuestList.Add(q);
            }
        }
        // Collected quests are moved to QuestEndedCompletely in one pass, iterating over a copy of
        // the list.
        foreach (var quest in completedQuestList.ToList())
        {
            quest.ChangeState(QuestStateType.QuestEndedCompletely);
        }

        // A running quest still left after the passes decides the active episode; with none and no
        // saved episode, the first episode is used.
        ActiveQuest runningQuest = _questManager.activeQuestCollection.ActiveQuestList.Find(q => q.IsRunning());
        if (runningQuest != null)
        {
            var sq= StoryQuests.GetStoryQuestByQuestId(runningQuest.Id);
            ActiveEpisodeNo = sq.EpisodeNo;
        }
        else if (ActiveEpisodeNo == 0)
        {
            ActiveEpisodeNo = 1;
        }
        // The area always comes from the episode data, so a saved area that disagrees with the
        // episode is replaced.
        ActiveAreaNo =_episodeDataCollection.GetEpisodeByNo(ActiveEpisodeNo).areaNo;

        // Recomputed from scratch: every task of each completely ended quest in the active episode
        // adds its percentage, e.g. two finished quests with tasks worth 10 and 15 give 50.
        EpisodeCompletePercentage = 0;
        foreach (var item in StoryQuests.GetStoryQuestsByEpisode(ActiveAreaNo, ActiveEpisodeNo))
        {
            ActiveQuest q = _questManager.activeQuestCollection.FindQuestById(item.Key);
            if (q == null) continue;
            if (q.IsEndedCompletely())
            {
                foreach (var task in q.questInfo.Tasks)
                {
                    EpisodeCompletePercentage += StoryTasks.getStoryTaskByTaskId(task.Id).Percentage;
                }
            }
        }
        SetActiveEpisodeImage();
        TimerHelper.EndTimer(Constants.TimerKeyComposeGraph);
    }

    /// <summary>
    /// Loads the image for the active area asynchronously; ActiveEpisodeImage keeps its old value
    /// until the callback runs.
    /// </summary>
    void SetActiveEpisodeImage()
    {
        LoadAsset<Sprite>("episode_images", "episode_area_image_"+ActiveAreaNo, sprite =>
        {
            ActiveEpisodeImage = sprite;
        });
    }

    /// <summary>
    /// Returns the cutscene ids of every quest on the back-trace of questId, in quest order and,
    /// inside each quest, in sorted task order.
    /// </summary>
    public List<string> GetBackTraceCutScenes(int questId, bool includeSelf = true)
    {
        int listCount = 0;
        var questIdList = GetBackTraceQuests(questId, includeSelf);
        var quests = new List<com.calnero.quests.Quest>(questIdList.Count);
        foreach (var qId in questIdList)
        {
            var quest = _questManager.questCollection.FindQuestById(qId);
            // Sorts the shared quest definition's task list in place, so the order of the tasks
            // changes for every other user of that quest.
            quest.Tasks.Sort();
            // Up to four scene ids per task (pre, timer start, time up, post), so the list is
            // pre-sized for the worst case.
            listCount += quest.Tasks.Count * 4;
            quests.Add(quest);
        }
        var cutSceneList = new List<string>(listCount);
        foreach (var quest in quests)
        {
            foreach (var task in quest.Tasks)
            {
                var storyTask = StoryTasks.getStoryTaskByTaskId(task.Id);
                // Within a task, scenes are added as pre, timer start, time up, post, and empty
                // ids are skipped.
                if (!string.IsNullOrEmpty(storyTask.PreSceneId)) cutSceneList.Add(storyTask.PreSceneId);
                if (!string.IsNullOrEmpty(storyTask.TimeStartSceneId)) cutSceneList.Add(storyTask.TimeStartSceneId);
                if (!string.IsNullOrEmpty(storyTask.TimeUpSceneId)) cutSceneList.Add(storyTask.TimeUpSceneId);
                if (!string.IsNullOrEmpty(storyTask.PostSceneId)) cutSceneList.Add(storyTask.PostSceneId);
            }
        }
        return cutSceneList;
    }

    /// <summary>
    /// Lists the quest ids that come before questId: for each earlier episode, the path to its last
    /// quest plus that quest, then the path to questId in its own episode, and questId itself when
    /// includeSelf is set.
    /// </summary>
    public List<int> GetBackTraceQuests(int questId, bool includeSelf = true)
    {
        StoryQuest thisQuest = StoryQuests.GetStoryQuestByQuestId(questId);
        int capacity = 0;

        // Capacity is the total node count of all earlier episode graphs, a bound for the
        // earlier-episode entries.
        foreach (var graphs in StoryQuests.EpisodeQuestGraphs)
        {
            if (graphs.Key >= thisQuest.EpisodeNo) continue;
            capacity += graphs.Value.Count;
        }

        var backTraceList = new List<StoryQuest>(capacity);
        //Preceding episodes
        foreach (var graph in StoryQuests.EpisodeQuestGraphs)
        {
            if (graph.Key >= thisQuest.EpisodeNo) continue;
            int lastSourceId = StoryQuests.EpisodeLastQuest[graph.Key];
            StoryQuest lastQuest = StoryQuests.GetStoryQuestByQuestId(lastSourceId);
            //Doesnt work with LINQ
            backTraceList.AddRange(graph.Value.ListToRoot(lastQuest));
            //Skipping edge related to NextQuest
            //Since we are telling that end of graph is last quest of episode ic. EpisodeLastQuest[graph.Key]
            backTraceList.Add(lastQuest);
        }
        //Current Episode
        Graph<StoryQuest> currentGraph = StoryQuests.EpisodeQuestGraphs[thisQuest.EpisodeNo];
        //Doesnt work with LINQ
        backTraceList.AddRange(currentGraph.ListToRoot(thisQuest));

        // Added separately because only ListToRoot's result is used for the path above.
        if (includeSelf) backTraceList.Add(thisQuest);

        return backTraceList.Select(storyQuest => storyQuest.QuestId).ToList();
    }

    /// <summary>
    /// Returns when a countdown task's timer ends, as the entry's begin date plus its duration in
    /// seconds.
    /// </summary>
    public DateTime GetCountdownFinishTimeOfTask(ActiveTask activeTask)
    {
        // Tasks not in Countdown are logged and the current local time is returned instead.
        if (activeTask.State != TaskState.Countdown)
        {
            Debug.LogError(activeTask + " task not in Countdown");
            return DateTime.Now;
        }
        ActiveTimeEntry ate = _timeManager.getActiveEntryLog(this.gameObject, TimedTaskPrefix + activeTask.TaskId);
        return ate.beginDate.AddSeconds(ate.durationSeconds);
    }

    /// <summary>
    /// Checks the tasks of every quest in the active list, whatever its state, for a live timer
    /// entry under the timed-task key.
    /// </summary>
    public bool IsAnyTimedTaskRunning()
    {
        foreach (ActiveQuest aq in _questManager.activeQuestCollection.ActiveQuestList)
        {
            foreach (var t in aq.ActiveTaskList)
            {
                if(_timeManager.activeEntryExists(this.gameObject, TimedTaskPrefix + t.TaskId))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A Countdown task whose timer entry no longer exists is moved to Timeup; tasks in other
    /// states are left alone.
    /// </summary>
    public void RefreshTimedTaskStatus(ActiveTask activeTask)
    {
        if (activeTask.State == TaskState.Countdown)
        {
            ActiveTimeEntry ate = _timeManager.getActiveEntry(this.gameObject, TimedTaskPrefix + activeTask.TaskId);
            if (ate == null)
            {
                SetTaskState(activeTask, TaskState.Timeup);
            }
        }

    }

    public bool ActivateNextQuest()
    {
        return _questManager.CheckForNewAvailableQuests();
    }

    public void CompleteTask(ActiveTask task)
    {
        _questManager.FinishTask(task);
    }


    public void SetTaskState(ActiveTask task, TaskState state)
    {
        _questManager.SetTaskState(task, state);
    }

    /// <summary>
    /// The incomplete task with the lowest Order; First throws if the quest has no incomplete task.
    /// </summary>
    public ActiveTask GetActiveTask(ActiveQuest activeQuest)
    {
        return activeQuest.ActiveTaskList.FindAll(t => !t.IsCompleted())
            .OrderBy(t => t.TaskInfo.Order).First();
    }

    /// <summary>
    /// The completed task with the highest Order; Last throws if no task is completed yet.
    /// </summary>
    public ActiveTask GetLastCompletedTask(ActiveQuest activeQuest)
    {
        return activeQuest.ActiveTaskList.FindAll(t => t.IsCompleted())
            .OrderBy(t => t.TaskInfo.Order).Last();
    }

    /// <summary>
    /// Starts a countdown task: reads the Y parameter in minutes, starts the timer, sets Countdown,
    /// then calls afterTimeStartScene, after the timer-start cutscene if there is one.
    /// </summary>
    public void StartQuestTimer(ActiveTask activeTask, Action afterTimeStartScene)
    {
        StoryTask storyTask = StoryTasks.getStoryTaskByTaskId(activeTask.TaskInfo.Id);
        // Parsed with the invariant culture so a value like "2.5" reads as 2.5 minutes, which is
        // 150 seconds; a missing parameter makes Find return null and the access throws.
        float sec = float.Parse(activeTask.TaskInfo.TaskParameters.Find(
            taskParameter => taskParameter.Key == PayXStarWaitYMinute.YParameterName).Value, System.Globalization.CultureInfo.InvariantCulture) * 60;

        // The timer starts before the state change, so the Countdown state never exists without
        // its time entry.
        _timeManager.startTimeEntry(this.gameObject, TimedTaskPrefix + activeTask.TaskId, sec, false);
        SetTaskState(activeTask, TaskState.Countdown);
        if (!string.IsNullOrEmpty(storyTask.TimeStartSceneId))
        {
            _cutsceneManager.PlayCutsceneByName(storyTask.TimeStartSceneId).Then(() =>
            {
                afterTimeStartScene();
            });
        }
        else
        {
            afterTimeStartScene();
        }
    }

    public void AcceptQuest(ActiveQuest q)
    {
        _questManager.AcceptQuest(q);
    }

    /// <summary>
    /// Returns the quest manager's own list, not a copy.
    /// </summary>
    public List<ActiveQuest> GetActiveQuests()
    {
        return _questManager.activeQuestCollection.ActiveQuestList;
    }

    public List<ActiveQuest> GetActiveQuests(QuestStateType state)
    {
        return GetActiveQuests(q => q.QuestState == state);
    }

    /// <summary>
    /// States are matched by membership, so any quest in one of the given states is returned.
    /// </summary>
    public List<ActiveQuest> GetActiveQuests(params QuestStateType[] states)
    {
        var stateList = states.ToList();
        return GetActiveQuests(q => stateList.Contains(q.QuestState));
    }


    public List<ActiveQuest> GetActiveQuests(Predicate<ActiveQuest> filter)
    {
        return _questManager.activeQuestCollection.GetActiveQuests(filter);
    }

    /// <summary>
    /// Builds the ordered, de-duplicated list of cutscenes the player has already reached, reusing
    /// the cached list until a quest or task refresh marks it dirty.
    /// </summary>
    public List<string> GetCompletedCutSceneList()
    {
        if (!_isQuestListDirty)
            return _completeCutsceneList;

        // Candidates are quests that are completed, or ended completely and not deleted; each
        // reserves four slots for its tasks' scenes.
        int listCapacity = 0;
        var tempQuestIdList = new List<int>(_questManager.activeQuestCollection.ActiveQuestList.Count);
        foreach (var quest in _questManager.activeQuestCollection.ActiveQuestList)
        {
            if (quest.IsCompleted() || (quest.IsEndedCompletely() && !quest.IsDeleted()))
            {
                tempQuestIdList.Add(quest.Id);
                listCapacity += quest.TaskDetails.Count * 4;
            }
        }
        var cutSceneList = new List<string>(listCapacity);
        var addedCutSceneList = new HashSet<string>(StringComparer.Ordinal);
        // Each running quest contributes its back-trace scenes and then the scenes of its own
        // tasks reached so far.
        foreach (var activeQuest in _questManager.activeQuestCollection.ActiveQuestList.FindAll(q=>q.IsRunning()))
        {
            //HistoricQuests
            foreach (var doneQuestId in GetBackTraceQuests(activeQuest.Id))
            {
                // Quests on a running quest's back-trace are dropped from the candidates, because
                // that quest's back-trace already covers their scenes.
                if (tempQuestIdList.Contains(doneQuestId))
                {
                    tempQuestIdList.Remove(doneQuestId);
                }
            }
            // If the last back-trace scene is already listed, the whole back-trace is assumed
            // present and skipped; otherwise only ids not yet added are appended.
            var csList = GetBackTraceCutScenes(activeQuest.Id, false);
            if (csList.Count > 0
                //if trace back last is not on the list
                //Cutscene manager Orders cutscenes already
                && cutSceneList.Contains(csList.Last()) == false)
            {
                foreach (var cutSceneId in csList)
                {
                    //Can occur when using GetBackTraceCutscene method
                    if (!addedCutSceneList.Contains(cutSceneId))
                    {
                        cutSceneList.Add(cutSceneId);
                        addedCutSceneList.Add(cutSceneId);
                    }
                }
            }
            //CurrentQuest
            foreach (var task in activeQuest.ActiveTaskList.OrderBy(t => t.TaskInfo.Order))
            {
                var curStoryTask = StoryTasks.getStoryTaskByTaskId(task.TaskId);
                if (!string.IsNullOrEmpty(curStoryTask.PreSceneId))
                {
                    cutSceneList.Add(curStoryTask.PreSceneId);
                    addedCutSceneList.Add(curStoryTask.PreSceneId);
                }

                // For a timed task the timer-start scene counts once its countdown has begun, and
                // the time-up scene only once the task is in Timeup or Done; in any other state
                // the walk stops.
                if (task.TaskInfo.Type == (int)TaskTypes.PayXStarWaitYMinute)
                {
                    if (task.State == TaskState.Countdown)
                    {
                        if (!string.IsNullOrEmpty(curStoryTask.TimeStartSceneId))
                        {
                            cutSceneList.Add(curStoryTask.TimeStartSceneId);
                            addedCutSceneList.Add(curStoryTask.TimeStartSceneId);
                        }
                    }
                    else if (task.State == TaskState.Timeup || task.State == TaskState.Done)
                    {
                        if (!string.IsNullOrEmpty(curStoryTask.TimeStartSceneId))
                        {
                            cutSceneList.Add(curStoryTask.TimeStartSceneId);
                            addedCutSceneList.Add(curStoryTask.TimeStartSceneId);
                        }
                        if (!string.IsNullOrEmpty(curStoryTask.TimeUpSceneId))
                        {
                            cutSceneList.Add(curStoryTask.TimeUpSceneId);
                            addedCutSceneList.Add(curStoryTask.TimeUpSceneId);
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // The post scene is added only for Done tasks; any other state ends the walk after
                // the scenes already added for this task.
                if (task.State == TaskState.Done)
                {
                    if (!string.IsNullOrEmpty(curStoryTask.PostSceneId))
                    {
                        cutSceneList.Add(curStoryTask.PostSceneId);
                        addedCutSceneList.Add(curStoryTask.PostSceneId);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        // Candidates not covered by any running quest add their own back-trace including
        // themselves, with the same skip rule on the last scene and the same de-duplication.
        if (tempQuestIdList.Count > 0)
        {
            foreach (var questId in tempQuestIdList)
            {
                var csList = GetBackTraceCutScenes(questId);
                //if trace back last is not on the list
                //Cutscene manager Orders cutscenes already
                var backTraceNotExists = csList.Count > 0 && !addedCutSceneList.Contains(csList.Last());
                if (csList.Count>0
                    //if trace back last is not on the list
                    && backTraceNotExists)
                {
                    foreach (var cutSceneId in csList)
                    {
                        var notAdded = !addedCutSceneList.Contains(cutSceneId);
                        if (notAdded)
                        {
                            cutSceneList.Add(cutSceneId);
                            addedCutSceneList.Add(cutSceneId);

                        }
                    }
                }
            }
        }
        // The result is cached and returned as the same instance on later calls until the next
        // refresh.
        _isQuestListDirty = false;
        _completeCutsceneList = cutSceneList;
        return cutSceneList;
    }



    /// <summary>
    /// Quest refresh callback: marks the cutscene cache dirty and reacts to a quest becoming
    /// available or completed.
    /// </summary>
    public void QuestRefreshed(ActiveQuest quest)
    {
        _isQuestListDirty = true;
        switch (quest.QuestState)
        {
            // A newly available quest may move the active area (new image, save,
            // OnActiveAreaChanged) and the active episode (percentage reset to 0, save).
            case QuestStateType.QuestAvailable:
                {
                    StoryQuest sq = StoryQuests.GetStoryQuestByQuestId(quest.Id);
                    if (ActiveAreaNo != sq.AreaNo)
                    {
                        ActiveAreaNo = sq.AreaNo;
                        SetActiveEpisodeImage();
                        Save();
                        if (OnActiveAreaChanged != null)
                            OnActiveAreaChanged(ActiveAreaNo, quest);
                    }
                    if (ActiveEpisodeNo != sq.EpisodeNo)
                    {
                        ActiveEpisodeNo = sq.EpisodeNo;
                        EpisodeCompletePercentage = 0;
                        Save();
                    }

                    // The lowest-Order task is logged and its pre cutscene played, and
                    // GameStateFree follows that cutscene; with no pre scene, nothing further
                    // happens here.
                    ActiveTask firstTask = quest.ActiveTaskList.OrderBy(t => t.TaskInfo.Order).First();
                    if (firstTask != null)
                    {
                        LogManager.LogAction(200200, firstTask.TaskId);
                        StoryTask storyTask = StoryTasks.getStoryTaskByTaskId(firstTask.TaskInfo.Id);
                        if (!string.IsNullOrEmpty(storyTask.PreSceneId))
                        {
                            _cutsceneManager.PlayCutsceneByName(storyTask.PreSceneId).Then(() =>
                            {
                                GameStateFree();
                            });
                        }
                    }
                    break;
                }
            // Adds the percentage of every task of the completed quest to the episode total, e.g.
            // tasks worth 20 and 30 add 50.
            case QuestStateType.QuestCompleted:
                {
                    List<ActiveTask> tasks = quest.ActiveTaskList;
                    foreach (ActiveTask t in tasks.OrderBy(t => t.TaskInfo.Order))
                    {
                        EpisodeCompletePercentage += StoryTasks.getStoryTaskByTaskId(t.TaskId).Percentage;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Task refresh callback: every refresh marks the cutscene cache dirty, and only Done triggers
    /// further work.
    /// </summary>
    public void TaskRefreshed(ActiveTask task)
    {
        _isQuestListDirty = true;
        switch (task.State)
        {
            case TaskState.Completable:
                break;
            case TaskState.Started:
                break;
            // A finished task plays its post cutscene first, if any, and then hands over to
            // PlayPreCutsceneIfExist.
            case TaskState.Done:
                StoryTask storyTask = StoryTasks.getStoryTaskByTaskId(task.TaskInfo.Id);
                if (!string.IsNullOrEmpty(storyTask.PostSceneId))
                {
                    _cutsceneManager.PlayCutsceneByName(storyTask.PostSceneId).Then(() =>
                    {
                        PlayPreCutsceneIfExist(task);
                    });
                }
                else
                {
                    PlayPreCutsceneIfExist(task);
                }
                break;
            case TaskState.TaskCompleted:
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Decides what follows a finished task: episode completion or the next quest if it was the
    /// final entry of its quest's task list, otherwise the pre cutscene of the task with the next
    /// Order.
    /// </summary>
    void PlayPreCutsceneIfExist(ActiveTask activeTask)
    {
        List<ActiveTask> taskList = activeTask.activeObjective.ActiveTaskList;
        // Last is judged by list position, while the next task is found by Order + 1; with no task
        // at that Order nothing happens.
        if (taskList[taskList.Count - 1] == activeTask)
        {
            // At 100 percent or more the episode is handled by CompleteEpisode; otherwise the next
            // quest is activated, and the game state is freed only when no new quest became
            // available.
            if (EpisodeCompletePercentage >= 100)
            {
                CompleteEpisode((ActiveQuest)activeTask.activeObjective);
            }
            else
            {
                if (!ActivateNextQuest())
                {
                    GameStateFree();
                }
            }
        }
        else
        {
            ActiveTask nextTask = taskList.Find(t => t.TaskInfo.Order == activeTask.TaskInfo.Order + 1);
            if (nextTask != null)
            {
                StoryTask storyTask = StoryTasks.getStoryTaskByTaskId(nextTask.TaskInfo.Id);
                LogManager.LogAction(200200, nextTask.TaskId);
                if (!string.IsNullOrEmpty(storyTask.PreSceneId))
                {
                    _cutsceneManager.PlayCutsceneByName(storyTask.PreSceneId).Then(() =>
                    {
                        GameStateFree();
                    });
                }
                else
                {
                    GameStateFree();
                }
            }
        }
    }

    /// <summary>
    /// Tells listeners that no cutscene chain is running any more; suppressed while
    /// QuestCheatActive is set.
    /// </summary>
    void GameStateFree()
    {
        if (!QuestCheatActive && OnGameStateFree != null)
            OnGameStateFree();
    }

    /// <summary>
    /// For the last quest of its episode, raises OnAreaComplete if the episode ends its area and
    /// OnEpisodeComplete otherwise; for any other quest, activates the next quest.
    /// </summary>
    private void CompleteEpisode(ActiveQuest activeQuest)
    {
        StoryQuest thisQuest = StoryQuests.GetStoryQuestByQuestId(activeQuest.Id);
        if (thisQuest.IsLastQuest)
        {
            var episode = _episodeDataCollection.GetEpisodeByNo(thisQuest.EpisodeNo);
            if (episode.IsEndOfArea)
            {
                if (OnAreaComplete != null)
                    OnAreaComplete(episode, activeQuest);
            }
            else
            {
                if (OnEpisodeComplete != null)
                    OnEpisodeComplete(episode, activeQuest);
            }
        }
        else
        {
            ActivateNextQuest();
        }
    }

    #region QuestSubscriber

    /// <summary>
    /// Registers with the quest manager for task refreshes and as a quest subscriber;
    /// CancelSubscription undoes both.
    /// </summary>
    public void Subscribe()
    {
        _questManager.TaskRefreshed += TaskRefreshed;
        _questManager.AddDelegate(this);
    }

    public void CancelSubscription()
    {
        _questManager.TaskRefreshed -= TaskRefreshed;
        _questManager.RemoveDelegate(this);
    }

    #endregion

    #region TimedTask

    /// <summary>
    /// Time-manager callback for finished timers: only keys that contain the timed-task prefix are
    /// handled.
    /// </summary>
    public void onTimeFinish(string subscribeKey, int callTimes = 1)
    {
        // If this is a countdown task subscribeKey is taskId
        if (subscribeKey.Contains(TimedTaskPrefix))
        {
            // The rest of the key must be a number, e.g. "TimedTasks_42" gives 42; anything else
            // makes int.Parse throw.
            int taskId = int.Parse(subscribeKey.Replace(TimedTaskPrefix, string.Empty));
            // The task is timed up before anyone is told.
            GetActiveQuests(q => q.IsRunning()).SelectMany(q => q.ActiveTaskList).Where(t => t.TaskId == taskId).ToList().ForEach(RefreshTimedTaskStatus);
            // Listeners are told after the task state has changed, then the time-up cutscene is
            // played if the story task has one.
            if (OnTimedTaskComplete != null)
                OnTimedTaskComplete(taskId);
            StoryTask st = StoryTasks.getStoryTaskByTaskId(taskId);
            if (!string.IsNullOrEmpty(st.TimeUpSceneId))
            {
                // The time-up scene never interrupts: it is chained after a running cutscene,
                // queued behind an open popup, or played at once when neither is present.
                if (_cutsceneManager.IsAnyCutsceneRunning())
                {
                    Debug.Log(st.TimeUpSceneId + " mevcut cutscene bitince oynatılacak.");
                    _cutsceneManager.currentCutscene.OnComplete.Then(() =>
                    {
                        return _cutsceneManager.PlayCutsceneByName(st.TimeUpSceneId);
                    });
                }
                else
                {
                    if (_popupManager.IsAnyPopupOpen())
                    {
                        Debug.Log(st.TimeUpSceneId + " mevcut popup kapatılınca oynayacak.");
                        _popupManager.Queue<CutsceneQueuePopup>(0, null, st.TimeUpSceneId);
                    }
                    else
                    {
                        _cutsceneManager.PlayCutsceneByName(st.TimeUpSceneId);
                    }
                }
            }
        }
    }

 
    #endregion

    public EpisodeData GetEpisodeByNo(int episodeNo)
    {
        return _episodeDataCollection.GetEpisodeByNo(episodeNo);
    }

    /// <summary>
    /// True only when the quest is its episode's last quest and that episode ends its area.
    /// </summary>
    public bool IsLastAreaQuest(int questId)
    {
        var storyQuest= StoryQuests.GetStoryQuestByQuestId(questId);
        if (!storyQuest.IsLastQuest) return false;
        var episode = _episodeDataCollection.GetEpisodeByNo(storyQuest.EpisodeNo);
        return episode.IsEndOfArea;
    }

    /// <summary>
    /// The next area is simply the quest's area plus one, e.g. a quest in area 3 gives 4.
    /// </summary>
    public int GetNextAreaNo(int questId)
    {
        var  thisQuest = StoryQuests.GetStoryQuestByQuestId(questId);
        return thisQuest.AreaNo+1;
    }

    /// <summary>
    /// Unsubscribes from the quest manager after the base disposal.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        CancelSubscription();
    }
}
