using System;
using System.Collections.Generic;

namespace com.calnero.core.objective
{
    /// <summary>
    /// A task as authored in a quest. Type is the TaskTypes value that makes its ActiveTask; tasks
    /// sort by Order, the order they are played in.
    /// </summary>
    [Serializable]
    public class TaskInfo : IComparable<TaskInfo>
    {
        public int Id;
        public int Order;
        public int Type;
        public string Description;
        public List<TaskParameter> TaskParameters = new List<TaskParameter>();

        public int CompareTo(TaskInfo other)
        {
            return Order.CompareTo(other.Order);
        }
    }
}
