using System.Collections.Generic;

namespace com.calnero.core.objective
{
    /// <summary>
    /// An objective the player is working on, holding the live tasks it is made of.
    /// </summary>
    public abstract class ActiveObjective
    {
        public abstract List<ActiveTask> ActiveTaskList { get; }
    }
}
