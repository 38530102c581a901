using UnityEngine;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// Forms the groups customers arrive in.
    /// </summary>
    public class CustomerGroupManager : MonoBehaviour
    {
    }
}
