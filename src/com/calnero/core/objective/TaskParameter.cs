using System;

namespace com.calnero.core.objective
{
    /// <summary>
    /// A named value of a task, such as the star cost or the wait time of a timed task.
    /// </summary>
    [Serializable]
    public class TaskParameter
    {
        public string Key;
        public string Value;
    }
}
