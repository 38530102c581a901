/*
 * Serializable connection and Mamut options editable in the Unity inspector: a check period,
 * offline mode, a target platform, and two debug-only overrides.
 */
using FluxCore;
using UnityEngine;

namespace ManorCafe.Installer
{
    [System.Serializable]
    public class MamutSettings
    {
        [Header("Connection")]
        public float CheckPeriod;

        [Header("Mamut")]
        public bool EnableOfflineMode;
        public DevelopmentPlatform Platform;

        // Debug only
        [Header("Debug Only")]
        [Tooltip("Override connection with NetworkReachability.NotReachable")]
        public bool ForceOfflineConnection;
        /// <summary>
        /// The tooltip states that this string overrides the Mamut identifier.
        /// </summary>
        [Tooltip("Override Mamut identifier")]
        public string ForcedUniqueIdentifier;
    }
}
