using UnityEngine;

namespace com.calnero.core.objective
{
    /// <summary>
    /// Scene-independent holder of the task type services; the task kinds themselves are registered
    /// with the TaskFactory when the project is installed.
    /// </summary>
    public class TaskTypeService : MonoBehaviour
    {
    }
}
