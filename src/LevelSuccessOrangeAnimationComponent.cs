/*
 * Moves this object onto a target with DOTween while the package image is shown, and hides it
 * before the caller's completion callback runs.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelSuccessOrangeAnimationComponent : MonoBehaviour
{
    public Animator animator;
    public RectTransform tweenTarget;
    public Image packageImage;
    public float duration = 1.25f;
    public Ease easeType = Ease.Linear;

    public void StartTween(Action onComplete)
    {
        animator.Play("Tween");
        packageImage.gameObject.SetActive(true);

        GetComponent<RectTransform>().DOMove(tweenTarget.position, duration)
            .SetEase(easeType)
            .OnComplete(() =>
            {
                // The package is hidden first, so it is already inactive when onComplete runs;
                // onComplete must not be null, or invoking it throws.
                packageImage.gameObject.SetActive(false);
                onComplete();
            });
    }
}
