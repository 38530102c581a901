namespace com.calnero.core.objective
{
    /// <summary>
    /// The live state of one task of an active objective.
    /// </summary>
    public class ActiveTask
    {
        public TaskInfo TaskInfo;
        public TaskState State;
        public ActiveObjective activeObjective;

        public int TaskId
        {
            get { return TaskInfo.Id; }
        }

        /// <summary>
        /// Done by the player, or already closed.
        /// </summary>
        public bool IsCompleted()
        {
            return State == TaskState.Done || State == TaskState.TaskCompleted;
        }

        public override string ToString()
        {
            return "Task " + TaskId + " (" + State + ")";
        }
    }
}
