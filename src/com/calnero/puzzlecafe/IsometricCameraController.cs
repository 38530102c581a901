using DG.Tweening;
using UnityEngine;

namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// Moves the main camera over the map: it looks at a point from FocusDistance along its view,
    /// zooms, shakes, and follows a character while follow mode is on.
    /// </summary>
    public class IsometricCameraController : MonoBehaviour
    {
        private const float FocusDistance = 20f;
        private const float ShakeDuration = 0.5f;
        private const float ShakeStrength = 0.3f;

        private Camera _camera;
        private Transform _followTarget;
        private bool _isUserInteractionEnabled = true;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        /// <summary>
        /// Turns the player's dragging and zooming of the camera on or off.
        /// </summary>
        public void SetUserInteraction(bool isEnabled)
        {
            _isUserInteractionEnabled = isEnabled;
        }

        public Tweener MoveTo(Vector3 point, float duration = 0f)
        {
            return transform.DOMove(point - ViewOffset, duration);
        }

        public Tweener ZoomTo(float zoomLevel, float duration = 0f)
        {
            return DOTween.To(() => _camera.orthographicSize, size => _camera.orthographicSize = size, zoomLevel, duration).SetTarget(_camera);
        }

        /// <summary>
        /// Shakes the camera around where it stands, less and less, and leaves it there.
        /// </summary>
        public Tweener Shake()
        {
            var origin = transform.position;
            return DOTween.To(() => 0f, t => transform.position = origin + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * ShakeStrength * (1f - t), 1f, ShakeDuration);
        }

        private Vector3 ViewOffset
        {
            get { return transform.rotation * new Vector3(0f, 0f, FocusDistance); }
        }

        public void StartFallowMode(Transform target)
        {
            _followTarget = target;
        }

        public void StoptFallowMode()
        {
            _followTarget = null;
        }

        private void LateUpdate()
        {
            if (_followTarget != null)
                transform.position = _followTarget.position - ViewOffset;
        }
    }
}
