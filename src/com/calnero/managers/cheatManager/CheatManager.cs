using UnityEngine;
using Zenject;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// Whether developer cheats are allowed: always in development builds, and on a release build
    /// once the secret tap pattern (CheatActivateListener) has unlocked them on the device. The
    /// cheats are held by the cheat panel, which has each fill its arguments as it opens.
    /// </summary>
    public class CheatManager : MonoBehaviour
    {
        private const string EnabledKey = "CheatEnabled";

        [Inject] private PopupManager _popupManager;

        public bool CanCheat()
        {
            return Debug.isDebugBuild || PlayerPrefs.GetInt(EnabledKey) == 1;
        }

        public void EnableCheats()
        {
            PlayerPrefs.SetInt(EnabledKey, 1);
        }

        /// <summary>Opens the cheat panel where cheats are allowed and answers every cheat it holds; none otherwise.</summary>
        public BaseCheat[] ShowCheats()
        {
            return CanCheat() ? _popupManager.Show<CheatPopup>().GetComponentsInChildren<BaseCheat>(true) : new BaseCheat[0];
        }

        /// <summary>Applies the cheat with its arguments as they were edited.</summary>
        public void Apply(BaseCheat cheat)
        {
            cheat.ApplyCheat();
        }
    }
}
