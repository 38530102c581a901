/*
 * Places and animates the tutorial hand that demonstrates a swap. Board squares or world points
 * are turned into screen pixels with the main camera and scaled into the tutorial canvas's
 * anchored coordinates; SetPosition fixes the start point and SetSwapToPosition the end.
 * ShowSwapHand loops a slide from start to end with a pause, and HideSwapHand kills that loop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Match3
{
    public class TutorialSwapHandController : MonoBehaviour
    {
        public RectTransform rectTransform;
        public Image image;
        public RectTransform tutorialCanvasRt;
        public Animator animator;

        [Header("Tween parameters")]
        public Ease easeType = Ease.Linear;
        public float tweenTime = 0.5f;
        public float waitTime = 0.25f;
        
        private Sequence sequence;
        private Vector2 startPosition;
        private Vector2 targetPosition;

        public void SetPosition(SquarePosition position)
        {
            SetPosition(BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        public void SetPosition(Vector3 position)
        {
            Vector2 screenPosition = UnityEngine.Camera.main.WorldToScreenPoint(position);
            // Pixels are scaled to canvas units by the ratio of canvas size to screen size: a
            // 1080-wide canvas on a 540-pixel screen turns a screen x of 100 into 200.
            float x = tutorialCanvasRt.sizeDelta.x / Screen.width * screenPosition.x;
            float y = tutorialCanvasRt.sizeDelta.y / Screen.height * screenPosition.y;
            startPosition = new Vector2(x, y);
            rectTransform.anchoredPosition = startPosition;
        }

        public void SetSwapToPosition(SquarePosition position)
        {
            SetSwapToPosition(BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        public void SetSwapToPosition(Vector3 position)
        {
            Vector2 screenPosition = UnityEngine.Camera.main.WorldToScreenPoint(position);
            float x = tutorialCanvasRt.sizeDelta.x / Screen.width * screenPosition.x;
            float y = tutorialCanvasRt.sizeDelta.y / Screen.height * screenPosition.y;
            // Only stored; the hand moves here when ShowSwapHand runs, so it must be set before
            // that.
            targetPosition = new Vector2(x, y);
        }

        public void SetRotation(float angle)
        {
            // Reset before rotating so the angle is absolute rather than added to the previous
            // one.
            transform.rotation = Quaternion.identity;
            transform.Rotate(0, 0, angle);
        }

        public void ShowSwapHand()
        {
            image.gameObject.SetActive(true);
            // Each show starts the slide from the stored start point, wherever a hide left the hand.
            rectTransform.anchoredPosition = startPosition;
            // Loops forever (-1): it slides to the target over tweenTime with easeType, waits
            // waitTime, then restarts from the start point.
            sequence = DOTween.Sequence()
                .Append(rectTransform.DOAnchorPos(targetPosition, tweenTime).SetEase(easeType))
                .AppendInterval(waitTime)
                .SetLoops(-1);
            
            animator.Play(@"SwapAnimation", -1, 0);
        }

        public void HideSwapHand()
        {
            if (sequence != null)
            {
                sequence.Kill();
            }
            image.gameObject.SetActive(false);
        }

        public void Clear()
        {
            // Returns the hand to zero rotation and hides it.
            SetRotation(0);
            HideSwapHand();
        }
    }
}
