using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Fades a line of text in and out again over a duration.
/// </summary>
public class TextFadeInOutTweenComponent : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Text;

    public void SetTween(string text, float duration, Action onComplete)
    {
        Text.text = text;
        Text.alpha = 0f;
        DOTween.Sequence()
            .Append(Text.DOFade(1f, duration / 2f))
            .Append(Text.DOFade(0f, duration / 2f))
            .OnComplete(() => onComplete());
    }
}
