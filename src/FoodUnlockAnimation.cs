/*
 * Shows a food sprite and moves the Poloraid rect to a target. Init stores the target, the
 * callback and the sprite, and must come before OnAnimationStep, which tweens Poloraid to the
 * target's position at that moment over FloatAnimationTime. OnAnimationEnd calls the optional
 * callback, then destroys this object.
 */
using System;
using com.calnero.localization.ui;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class FoodUnlockAnimation : MonoBehaviour
{
    [SerializeField]
    private AnimationClip AnimationClip;
    [SerializeField]
    private Image FoodImage;
    [SerializeField]
    private RectTransform Poloraid;
    [SerializeField]
    private float FloatAnimationTime;

    private FoodInfo _data;
    private Action _onComplete;
    private RectTransform _target;

    public void Init(FoodInfo data, RectTransform target, Sprite FoodSprite, Action onComplete = null)
    {
        _target = target;
        _data = data;
        _onComplete = onComplete;

        FoodImage.sprite = FoodSprite;
    }

    public void OnAnimationStep()
    {
        Poloraid.DOMove(_target.position, FloatAnimationTime);
    }

    public void OnAnimationEnd()
    {
        if (_onComplete != null)
        {
            _onComplete();
        }

        Destroy(gameObject);
    }
}
