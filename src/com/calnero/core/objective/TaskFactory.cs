using System;
using System.Collections.Generic;

namespace com.calnero.core.objective
{
    /// <summary>
    /// Makes the live task for a task definition, as an instance of the class registered for its
    /// type; a type with no registered class gets a plain ActiveTask.
    /// </summary>
    public static class TaskFactory
    {
        private static readonly Dictionary<string, Type> TaskTypeMap = new Dictionary<string, Type>();

        public static void RegisterTaskType(string typeName, Type taskType)
        {
            TaskTypeMap[typeName] = taskType;
        }

        public static ActiveTask Create(TaskInfo taskInfo, ActiveObjective objective)
        {
            Type taskType;
            TaskTypeMap.TryGetValue(((TaskTypes)taskInfo.Type).ToString(), out taskType);
            var task = taskType != null ? (ActiveTask)Activator.CreateInstance(taskType) : new ActiveTask();
            task.TaskInfo = taskInfo;
            task.State = TaskState.Started;
            task.activeObjective = objective;
            return task;
        }
    }
}
