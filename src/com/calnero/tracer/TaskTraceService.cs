using com.calnero.core.objective;
using com.calnero.quests;
using UnityEngine;

namespace com.calnero.tracer
{
    /// <summary>
    /// Writes every task state change to the log, so a play session's story progress can be traced.
    /// </summary>
    public class TaskTraceService
    {
        public TaskTraceService(QuestManager questManager)
        {
            questManager.TaskRefreshed += Trace;
        }

        private void Trace(ActiveTask task)
        {
            Debug.Log("TaskTrace: " + task);
        }
    }
}
