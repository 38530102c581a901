using UnityEngine;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// The developer cheat panel: each cheat it holds fills its arguments from the live state when
    /// the panel opens.
    /// </summary>
    public class CheatPopup : BasePopup
    {
        private void Start()
        {
            foreach (var cheat in GetComponentsInChildren<BaseCheat>(true))
                cheat.Prepare();
        }
    }
}
