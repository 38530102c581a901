// Stand-in for Tayx.Graphy.GraphyManager (the FPS meter): nothing is drawn; it keeps its thresholds and whether it is shown.
using UnityEngine;

namespace Tayx.Graphy
{
    public class GraphyManager : MonoBehaviour
    {
        public static GraphyManager Instance { get; private set; }

        public int GoodFPSThreshold { get; set; } = 60;
        public int CautionFPSThreshold { get; set; } = 50;
        public bool IsEnabled { get; private set; } = true;

        private void Awake()
        {
            if (Instance != null && Instance != this) { Destroy(gameObject); return; }
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Enable() { IsEnabled = true; }
        public void Disable() { IsEnabled = false; }
    }
}
