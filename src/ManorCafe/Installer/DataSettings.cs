/*
 * Serializable switches for local and cloud load and sync, grouped under inspector headers for
 * editing in Unity.
 */
using FluxCore;
using UnityEngine;

namespace ManorCafe.Installer
{
    [System.Serializable]
    public class DataSettings
    {
        [Header("Local Storage")]
        public bool EnableLocalLoad;
        public bool EnableLocalSync;

        [Header("Cloud Storage")]
        public bool EnableCloudLoad;
        public bool EnableCloudSync;
    }
}
