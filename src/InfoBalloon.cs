/*
 * Tooltip-style balloon that lists reward items in a grid, optionally headed by a main reward,
 * with a tail pointing at the spot it describes. Show stores the rewards and layout flags. Refresh
 * then sizes and fills the item pool and places the pivot and tail for one of four orientations.
 * After that the balloon is moved, its layouts are rebuilt, and it scales up from 0.4 to 1. Hide
 * scales it back to 0.4, then deactivates it and calls back. Only one scale tween is kept.
 */
using System.Collections.Generic;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfoBalloon : MonoBehaviour
{
    [Header("Childs")]
    [SerializeField] private GridLayoutGroup GridLayoutGroup;

    [SerializeField] private RectTransform Tail;

    [SerializeField] private List<InfoBalloonItem> RewardItems;
    [SerializeField] private InfoBalloonItem MainRewardItem;

    //Normalized point of tail
    [Header("Parameters")]

    [SerializeField, Range(0.0f, 1.0f), Tooltip("Normalized point of tail")]
    private float PivotPoint = 0.5f;

    [SerializeField] private bool Horizontal;
    [SerializeField] private bool InvertDirection;

    [SerializeField]
    private ExchangeData MainReward;

    [SerializeField]
    private List<ExchangeData> OtherRewards;

    /// <summary>
    /// The single scale tween in flight; Show and Hide each complete it before starting their own.
    /// </summary>
    private DG.Tweening.Tweener _activeTween;

    public void Show(ExchangeData mainReward, List<ExchangeData> otherRewards, Vector3 position,
        bool horizontal = false, bool invertDirection = false, bool invertPivotDirection = false, float? forcedPivotPoint = null, System.Action beforeShow = null)
    {
        // Completing snaps the previous tween to its end and runs its OnComplete, so a pending
        // Hide deactivates the object and fires its callback before this Show reactivates it.
        if (_activeTween != null && _activeTween.IsPlaying())
            _activeTween.Complete();

        if (beforeShow != null)
            beforeShow();

        Horizontal = horizontal;
        MainReward = mainReward;
        OtherRewards = otherRewards;

        InvertDirection = invertDirection;

        // An explicit pivot wins. Otherwise a single reward centres the tail at 0.5, and larger
        // lists put it at 0.75 or 0.25 depending on invertPivotDirection.
        if (forcedPivotPoint.HasValue)
        {
            PivotPoint = forcedPivotPoint.Value;
        }
        else if (OtherRewards.Count == 1)
        {
            PivotPoint = 0.5f;
        }
        else if (invertPivotDirection)
        {
            PivotPoint = 0.75f;
        }
        else
        {
            PivotPoint = 0.25f;
        }

        // Refresh sets the pivot before positioning; a RectTransform's position is its pivot, so
        // the point passed in lands where the tail is anchored.
        Refresh();

        transform.position = position;
        gameObject.SetActive(true);
        transform.localScale = Vector3.one * 0.4f;

        // The grid is rebuilt first so the balloon root's layout reads the grid's new size.
        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform) GridLayoutGroup.transform);
        LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform) transform);

        // Grows from the 0.4 scale set above to full size over 0.1 s.
        _activeTween = transform.DOScale(1, 0.1f);
    }

    public void Show(List<ExchangeData> rewards, Vector3 position, bool horizontal = false,
        bool invertDirection = false, float? forcedPivotPoint = null)
    {
        // This overload never inverts the pivot direction, so lists of several rewards use 0.25
        // unless a pivot is forced.
        Show(null, rewards, position, horizontal, invertDirection, forcedPivotPoint: forcedPivotPoint);
    }

    public void Hide(System.Action callback)
    {
        if (_activeTween != null && _activeTween.IsPlaying())
            _activeTween.Complete();

        // Deactivation and the callback run only when the shrink completes, either after 0.1 s or
        // earlier if a later Show completes it.
        _activeTween = transform.DOScale(0.4f, 0.1f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            callback();
        });
    }

    /// <summary>
    /// Inspector button. It fills the item pool from OtherRewards and MainReward, then lays out the
    /// pivot and tail.
    /// </summary>
    [Button()]
    void Refresh()
    {
        // Grows the pool by cloning the first item under the same parent until there is one item
        // per reward. For example, 2 items and 5 rewards gives 3 clones. The pool never shrinks,
        // and needs at least one item to clone.
        for (int i = RewardItems.Count; i < OtherRewards.Count; i++)
        {
            var newItem = Instantiate(RewardItems[0], RewardItems[0].transform.parent);
            RewardItems.Add(newItem);
        }

        for (var i = 0; i < RewardItems.Count; i++)
            if (i < OtherRewards.Count)
            {
                RewardItems[i].Refresh(OtherRewards[i]);
                RewardItems[i].gameObject.SetActive(true);
            }
            else
            {
                RewardItems[i].gameObject.SetActive(false);
            }

        // Fewer than 4 rewards use one line and 4 or more use two; Horizontal below decides
        // whether that count fixes rows or columns.
        if (OtherRewards.Count < 4)
            GridLayoutGroup.constraintCount = 1;
        else
            GridLayoutGroup.constraintCount = 2;

        if (MainReward != null && MainReward.Type != ExchangeType.None)
        {
            MainRewardItem.Refresh(MainReward);
            MainRewardItem.gameObject.SetActive(true);
        }
        else
        {
            MainRewardItem.gameObject.SetActive(false);
        }

        // Horizontal layouts put the pivot and tail on the bottom edge (tail at 270°), or on the
        // top edge (90°) when inverted. Vertical layouts use the right edge (no rotation), or the
        // left edge (180°) when inverted. PivotPoint slides the tail along that edge, and the
        // one-unit anchoredPosition nudges it inward.
        if (Horizontal)
        {
            GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            if (InvertDirection)
            {
                (transform as RectTransform).pivot = new Vector2(PivotPoint, 1);
                Tail.anchorMin = new Vector2(PivotPoint, 1f);
                Tail.anchorMax = new Vector2(PivotPoint, 1f);
                Tail.eulerAngles = new Vector3(0, 0, 90);
                Tail.anchoredPosition = new Vector2(0, -1);
            }
            else
            {
                (transform as RectTransform).pivot = new Vector2(PivotPoint, 0);
                Tail.anchorMin = new Vector2(PivotPoint, 0f);
                Tail.anchorMax = new Vector2(PivotPoint, 0f);
                Tail.eulerAngles = new Vector3(0, 0, 270);
                Tail.anchoredPosition = new Vector2(0, 1);
            }
        }
        else
        {
            GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            if (InvertDirection)
            {
                (transform as RectTransform).pivot = new Vector2(0, PivotPoint);
                Tail.anchorMin = new Vector2(0f, PivotPoint);
                Tail.anchorMax = new Vector2(0f, PivotPoint);
                Tail.eulerAngles = new Vector3(0, 0, 180);
                Tail.anchoredPosition = new Vector2(1, 0);
            }
            else
            {
                (transform as RectTransform).pivot = new Vector2(1, PivotPoint);
                Tail.anchorMin = new Vector2(1, PivotPoint);
                Tail.anchorMax = new Vector2(1, PivotPoint);
                Tail.rotation = Quaternion.identity;
                Tail.anchoredPosition = new Vector2(-1, 0);
            }
        }
    }

    /// <summary>
    /// Inspector reset. It destroys every pooled item but the first and trims OtherRewards to its
    /// first entry, which it expects to exist. It then hides the main item, reloads the pool,
    /// centres the pivot and refreshes.
    /// </summary>
    [Button()]
    void DebugReset()
    {
        for (var i = RewardItems.Count - 1; i >= 1; i--)
        {
            DestroyImmediate(RewardItems[i].gameObject);
            RewardItems.RemoveAt(i);
        }

        OtherRewards.RemoveRange(1, OtherRewards.Count - 1);
        MainRewardItem.gameObject.SetActive(false);

        // DestroyImmediate removes the clones at once, so this search sees only the remaining
        // children; by default it skips inactive objects.
        RewardItems = new List<InfoBalloonItem>(GetComponentsInChildren<InfoBalloonItem>());
        PivotPoint = 0.5f;
        Refresh();
    }
}
