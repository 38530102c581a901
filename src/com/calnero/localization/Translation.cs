using UnityEngine;

namespace com.calnero.localization
{
    /// <summary>
    /// A language's translation ("Translation-en"), which the cutscene editor can fetch from the
    /// content server.
    /// </summary>
    public class Translation : ScriptableObject
    {
    }
}
