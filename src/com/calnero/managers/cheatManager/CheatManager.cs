using UnityEngine;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// Whether developer cheats are allowed: always in development builds, and on a release build
    /// once the secret tap pattern (CheatActivateListener) has unlocked them on the device.
    /// </summary>
    public class CheatManager : MonoBehaviour
    {
        private const string EnabledKey = "CheatEnabled";

        public bool CanCheat()
        {
            return Debug.isDebugBuild || PlayerPrefs.GetInt(EnabledKey) == 1;
        }

        public void EnableCheats()
        {
            PlayerPrefs.SetInt(EnabledKey, 1);
        }
    }
}
