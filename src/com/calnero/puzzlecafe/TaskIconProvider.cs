using UnityEngine;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// The main scene's source of task icons for the map and the task list.
    /// </summary>
    public class TaskIconProvider : MonoBehaviour
    {
    }
}
