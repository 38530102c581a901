/*
 * Moves this object onto a target with DOTween while the coin image is shown, and hides the coin
 * before the caller's callback runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LevelSuccessCoinAnimationComponent : MonoBehaviour
{
    public Animator animator;
    public RectTransform tweenTarget;
    public Image coinImage;
    public float duration = 1.25f;
    public Ease easeType = Ease.Linear;

    public void StartTween(Action onComplete)
    {
        animator.Play("Tween");
        coinImage.gameObject.SetActive(true);

        // The target's position is copied when the tween starts, so the tween does not follow the
        // target if it moves later.
        GetComponent<RectTransform>().DOMove(tweenTarget.position, duration)
            .SetEase(easeType)
            .OnComplete(() =>
            {
                coinImage.gameObject.SetActive(false);
                onComplete();
            });
    }
}
