/*
 * Drives the tutorial speech bubble: its text, its position, an optional continue icon and a click
 * callback, all shown and hidden by fading one canvas group. Clear returns it to a hidden,
 * non-clickable state with the icon off.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

namespace Match3 {
    public class TutorialBubbleController : MonoBehaviour {
        public CanvasGroup canvasGroup;
        public Image image;
        public TextMeshProUGUI infoText;
        public Button button;
        public Image continueIcon;

        #region HIERARCHY
        public void RegisterClick(System.Action onClick) {
            // Existing listeners are removed first, so only the latest callback runs on a click.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => { onClick(); });
        }

        public void SetText(string text) {
            infoText.text = text;
        }

        public void SetImage() {
        }

        public void EnableContinueIcon() {
            continueIcon.gameObject.SetActive(true);
        }

        public void SetPosition(SquarePosition position) {
            SetPosition(BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        public void SetPosition(Vector3 position) {
            // The value is used directly as the anchored position, and its z component is dropped
            // in the conversion to Vector2. The square overload hands it a world position, which
            // is used as given.
            GetComponent<RectTransform>().anchoredPosition = position;
        }
        #endregion

        #region VISUAL
        public void ShowBubble() {
            // Killing running tweens first keeps an earlier fade from competing with the new one
            // when show and hide come in quick succession.
            canvasGroup.DOKill();
            canvasGroup.DOFade(1f, 0.25f);
        }

        public void HideBubble() {
            canvasGroup.DOKill();
            canvasGroup.DOFade(0f, 0.25f);
        }
        #endregion

        #region MANAGEMENT
        public void Clear() {
            continueIcon.gameObject.SetActive(false);
            button.onClick.RemoveAllListeners();
            HideBubble();
        }
        #endregion
    }
}
