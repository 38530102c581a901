using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Debug settings of the match-3 scene, used by the test level generator: the chance in
    /// percent of a hole and of an obstacle on a generated square. Where cheats are allowed, the
    /// settings panel opens its debug UI.
    /// </summary>
    public class DebugManager : MonoBehaviour
    {
        public static DebugManager Instance;

        public int emptySquareProbability;
        public int obstacleSquareProbability;
        public GameObject debugUI;
        /// <summary>
        /// The board-editing tool picked on the debug panel.
        /// </summary>
        public DebugActionMode actionMode;

        void Awake()
        {
            Instance = this;
        }

        public void ShowDebugUI()
        {
            debugUI.SetActive(true);
        }
    }
}
