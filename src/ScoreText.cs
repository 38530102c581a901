/*
 * Shows an integer score in a TextMeshPro label, either set at once or counted up by a DOTween
 * tween that rewrites the label from the shared _value.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ScoreText : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Text;
    [SerializeField]
    private float Duration = 1.5f;

    private int _value;
    private Tweener _activeTween;

    private void OnValidate()
    {
        Text = GetComponent<TextMeshProUGUI>();
    }

    public void SetValue(int value)
    {
        _value = value;
        Text.text = _value.ToString();
    }

    public void AddValue(int value, bool playAnimation = true)
    {
        // Finishing a running tween first moves _value to its end, so adding 50 during a count
        // toward 100 gives 150, not a mid-count sum.
        if(_activeTween != null && !_activeTween.IsComplete())
        {
            _activeTween.Complete(withCallbacks: true);
        }

        float duration = playAnimation ? Duration : 0;

        _activeTween = DOTween.To(() => _value, v => _value = v, _value + value, duration)
            .SetEase(Ease.OutQuad)
            .OnUpdate(() => Text.text = _value.ToString())
            .OnComplete(() => Text.text = _value.ToString());
    }

    [ContextMenu("AddValue")]
    private void DebugAddValue()
    {
        AddValue(3000);
    }
}
