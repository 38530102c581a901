using UnityEngine;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// A developer cheat: Prepare fills its arguments (through CheatArgumentHelper) from the live
    /// state, and ApplyCheat acts on the arguments as edited.
    /// </summary>
    public abstract class BaseCheat : MonoBehaviour
    {
        public abstract void Prepare();

        public abstract void ApplyCheat();
    }
}
