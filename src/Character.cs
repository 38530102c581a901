using System;
using com.calnero.sounds;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A person in the café. Its animator states play the character's sounds through it.
/// </summary>
public class Character : MonoBehaviour
{
    private const float RotateDuration = 0.3f;

    private SoundManager _soundManager;

    /// <summary>
    /// Raised with the character's name when it is destroyed.
    /// </summary>
    public event Action<string> Destroyed;

    /// <summary>
    /// True while a tween moves or turns the character.
    /// </summary>
    public bool IsMoving
    {
        get { return DOTween.IsTweening(transform); }
    }

    public void PlaySound(string soundId)
    {
        // Characters come from plain prefab instances, so the project's sound manager is found
        // rather than injected.
        if (_soundManager == null)
            _soundManager = FindObjectOfType<SoundManager>();
        _soundManager.PlaySound(soundId);
    }

    /// <summary>
    /// Hides the character's renderers; the character keeps acting while hidden.
    /// </summary>
    public void Hide()
    {
        SetRenderersEnabled(false);
    }

    public void Show()
    {
        SetRenderersEnabled(true);
    }

    private void SetRenderersEnabled(bool isEnabled)
    {
        foreach (var r in GetComponentsInChildren<Renderer>(true))
            r.enabled = isEnabled;
    }

    public void RotateTo(Vector3 eulerAngles, Action onComplete)
    {
        DOTween.To(() => transform.eulerAngles, v => transform.eulerAngles = v, eulerAngles, RotateDuration)
            .SetTarget(transform)
            .OnComplete(() => onComplete());
    }

    private void OnDestroy()
    {
        if (Destroyed != null)
            Destroyed(name);
    }

    /// <summary>
    /// Turns to face the position, staying upright.
    /// </summary>
    public void LookAt(Vector3 position)
    {
        transform.LookAt(new Vector3(position.x, transform.position.y, position.z));
    }
}
