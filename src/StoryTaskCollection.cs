using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story side of every task, read from the "StoryTasks" collection.
/// </summary>
public class StoryTaskCollection : ScriptableObject
{
    public List<StoryTask> StoryTasks = new List<StoryTask>();

    public StoryTask getStoryTaskByTaskId(int taskId)
    {
        return StoryTasks.Find(t => t.TaskId == taskId);
    }
}
