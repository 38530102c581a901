/*
 * Positions and animates the hand that demonstrates a double-click in the tutorial. It converts
 * board squares to canvas positions the same way the arrow does and turns the hand to an absolute
 * angle. It shows or hides the hand image and its two wave images together. Showing restarts the
 * animation from its beginning.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Match3 {
    public class TutorialDoubleClickHandController : MonoBehaviour {
        public RectTransform rectTransform;
        public Image image;
        public Image wave1;
        public Image wave2;
        public RectTransform tutorialCanvasRt;
        public Animator animator;

        private Sequence sequence;

        #region HIERARCHY
        public void SetPosition(SquarePosition position) {
            SetPosition(BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        public void SetPosition(Vector3 position) {
            Vector2 viewportPosition = Camera.main.WorldToScreenPoint(position);
            float x = (tutorialCanvasRt.sizeDelta.x / Screen.width) * viewportPosition.x;
            float y = (tutorialCanvasRt.sizeDelta.y / Screen.height) * viewportPosition.y;
            // Uses the assigned rectTransform field, not a component looked up on this object.
            rectTransform.anchoredPosition = new Vector2(x, y);
        }

        public void SetRotation(float angle) {
            transform.rotation = Quaternion.identity;
            transform.Rotate(0f, 0f, angle);
        }
        #endregion

        #region VISUAL
        public void ShowDoubleClickHand() {
            image.gameObject.SetActive(true);
            wave1.gameObject.SetActive(true);
            wave2.gameObject.SetActive(true);
            // Layer -1 and normalized time 0 restart the named state from its start on every show,
            // even if it is already playing.
            animator.Play("DoubleClickAnimation", -1, 0f);
        }

        public void HideDoubleClickHand() {
            // Hiding only deactivates the images; the animator is left as it is.
            image.gameObject.SetActive(false);
            wave1.gameObject.SetActive(false);
            wave2.gameObject.SetActive(false);
        }
        #endregion

        #region MANAGEMENT
        public void Clear() {
            SetRotation(0f);
            HideDoubleClickHand();
        }
        #endregion
    }
}
