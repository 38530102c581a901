using UnityEngine;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// The character animation test screen opened by the animation cheat; it is loaded from
    /// Resources and shown on the popup canvas.
    /// </summary>
    public class CheatAnimation : MonoBehaviour
    {
    }
}
