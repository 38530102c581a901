/*
 * Places, turns, shows and hides the tutorial pointer arrow on the tutorial canvas. Board squares
 * become world positions through the board manager, then are mapped from screen pixels to canvas
 * units. Showing fades the image in and starts an endless up-and-down bob, and hiding only fades
 * it out. Clear resets the rotation and makes the image transparent at once.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

namespace Match3 {
    public class TutorialArrowController : MonoBehaviour {
        public Image image;
        public RectTransform tutorialCanvasRt;

        #region HIERARCHY
        public void SetPosition(SquarePosition position) {
            SetPosition(BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        public void SetPosition(Vector3 position) {
            Vector2 viewportPosition = Camera.main.WorldToScreenPoint(position);
            // Screen pixels are scaled by canvas size over screen size: with a 1080-unit-wide
            // canvas on a 2160-pixel-wide screen, a point at x = 1000 pixels becomes 500.
            float x = (tutorialCanvasRt.sizeDelta.x / Screen.width) * viewportPosition.x;
            float y = (tutorialCanvasRt.sizeDelta.y / Screen.height) * viewportPosition.y;
            GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        }

        public void SetRotation(float angle) {
            // Resetting to identity first makes the angle absolute rather than added to the
            // previous rotation.
            transform.rotation = Quaternion.identity;
            transform.Rotate(0f, 0f, angle);
        }
        #endregion

        #region VISUAL
        public void ShowArrow() {
            image.DOKill();
            image.DOFade(1f, 0.25f);
            // Resetting to zero before the relative bob keeps it between 0 and -25 on every call,
            // instead of starting from wherever an earlier loop left the image.
            image.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            image.GetComponent<RectTransform>().DOKill();

            image.GetComponent<RectTransform>().DOAnchorPosY(-25f, 0.5f, false).SetEase(Ease.Linear).SetRelative().SetLoops(-1, LoopType.Yoyo);
        }

        public void HideArrow() {
            image.DOKill();
            image.DOFade(0f, 0.25f);
        }
        #endregion

        #region MANAGEMENT
        public void Clear() {
            SetRotation(0f);
            image.DOKill();
            image.color = new Color(1f, 1f, 1f, 0f);
        }
        #endregion
    }
}
