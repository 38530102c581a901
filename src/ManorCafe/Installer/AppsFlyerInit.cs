using AppsFlyerSDK;
using UnityEngine;

namespace ManorCafe.Installer
{
    /// <summary>Starts the AppsFlyer SDK with the game's dev key, for this app's id.</summary>
    public class AppsFlyerInit : MonoBehaviour
    {
        [SerializeField] private string _devKey;

        private void Start()
        {
            AppsFlyer.initSDK(_devKey, Application.identifier);
            AppsFlyer.startSDK();
        }
    }
}
