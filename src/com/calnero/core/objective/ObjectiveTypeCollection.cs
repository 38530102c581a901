using UnityEngine;

namespace com.calnero.core.objective
{
    /// <summary>
    /// The "QuestTypes" collection of the content server, which the cutscene editor can fetch.
    /// </summary>
    public class ObjectiveTypeCollection : ScriptableObject
    {
    }
}
