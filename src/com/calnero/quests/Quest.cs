using System;
using System.Collections.Generic;
using com.calnero.core.objective;

namespace com.calnero.quests
{
    /// <summary>
    /// A quest as authored: its tasks and the requirements (ids of quests that must be finished
    /// first) before it is offered.
    /// </summary>
    [Serializable]
    public class Quest
    {
        public int Id;
        public List<TaskInfo> Tasks = new List<TaskInfo>();
        public List<string> Requirements = new List<string>();
    }
}
