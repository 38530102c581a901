/*
 * Puts a bouncing arrow beside a UI element. AddArrow creates it under the target and places it
 * past the target's edge. It also sets the height the arrow bounces to. Start then tweens the
 * image between the two heights without end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PointerArrow : MonoBehaviour
{
    public enum Direction
    {
        Up = 1,
        Down
    }

    public Image image;
    float startingY;
    float targetY;
    Direction direction;
    int distance;
    private const float duration = 0.5f;
    private const float buffDistance = 50;
    private void Start()
    {
        bounce();
    }

    void bounce()
    {
        // A loop count of -1 repeats forever, and Yoyo plays each cycle back to startingY, so the
        // arrow moves between the two heights AddArrow set.
        image.rectTransform.DOAnchorPosY(targetY, duration).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
    }

    private static PointerArrow prefab;
    private const string prefabPath = "Prefabs/MainUI/PointerArrow/PointerArrow";
    public static PointerArrow AddArrow(RectTransform target,Direction _direction, int _distance = 25)
    {
        if (prefab == null)
        {
            // The prefab is loaded on the first call only and then kept in the static field for
            // later arrows.
            prefab = Resources.Load<PointerArrow>(prefabPath);
        }
        PointerArrow arrow = Instantiate(prefab, target.transform);
        arrow.direction = _direction;
        // Example: Down with yMax 100 and the default distance of 25 gives start 150 and target
        // 175; Up does the same below yMin, moving downward.
        arrow.startingY = _direction == Direction.Down ? target.rect.yMax + buffDistance : target.rect.yMin - buffDistance;
        arrow.targetY = arrow.startingY + ((_direction == Direction.Down) ? _distance : -_distance);
        arrow.image.rectTransform.SetAnchoredPositionY(arrow.startingY);
        if (_direction == Direction.Up)
        {
            arrow.image.transform.Rotate(180,0,0);
        }
        return arrow;
    }
}
