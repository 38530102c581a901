using UnityEngine;
using Zenject;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// The player's own view of the café on the main camera: how far it may zoom in and out. The
    /// hard limits (x in, y out) bound the zoom, the soft ones are where it eases back to; both
    /// start from the "Camera.ZoomLevel.*" settings.
    /// </summary>
    public class IsometricCamera : MonoBehaviour
    {
        [Inject] private GameConfigurationManager _configurationManager;

        public Camera Camera { get; private set; }
        public Vector2 ZoomLimit;
        public Vector2 ZoomSoftLimit;

        private void Awake()
        {
            Camera = GetComponent<Camera>();
        }

        private void Start()
        {
            ZoomLimit = new Vector2(_configurationManager.GetFloatConfiguration("Camera.ZoomLevel.HardMin", 3f), _configurationManager.GetFloatConfiguration("Camera.ZoomLevel.HardMax", 8f));
            ZoomSoftLimit = new Vector2(_configurationManager.GetFloatConfiguration("Camera.ZoomLevel.SoftMin", 3.5f), _configurationManager.GetFloatConfiguration("Camera.ZoomLevel.SoftMax", 7f));
        }

        /// <summary>Lets the camera zoom without bounds.</summary>
        public void DisableAllLimits()
        {
            ZoomLimit = new Vector2(0f, float.MaxValue);
            ZoomSoftLimit = ZoomLimit;
        }
    }
}
