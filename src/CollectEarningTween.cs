using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The café's earnings flying up to the top bar: the reward is given as they arrive, then the tween
/// ends.
/// </summary>
public class CollectEarningTween : MonoBehaviour
{
    private const float FlyDuration = 1f;
    private const float TopBarY = 600f;
    private const float ArrivedDuration = 0.5f;

    [SerializeField] private RectTransform Earnings;

    public void Tween(Action onArrive, Action onComplete)
    {
        DOTween.Sequence()
            .Append(Earnings.DOAnchorPosY(TopBarY, FlyDuration))
            .AppendCallback(() => onArrive())
            .AppendInterval(ArrivedDuration)
            .OnComplete(() => onComplete());
    }
}
