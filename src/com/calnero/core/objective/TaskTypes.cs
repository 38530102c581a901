namespace com.calnero.core.objective
{
    /// <summary>
    /// The task kinds, numbered as TaskInfo.Type. Each name is the class that runs that kind of
    /// task; the installer registers them with the TaskFactory.
    /// </summary>
    public enum TaskTypes
    {
        PayXStar = 1,
        PayXStarWaitYMinute = 2
    }
}
