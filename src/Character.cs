using System;
using System.Collections.Generic;
using com.calnero.localization;
using com.calnero.sounds;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A person in the café. It walks, turns, sits and plays actions through its animator, keeping the
/// pose it rests in (Idle, or the seat's state while seated) between actions, and speaks through
/// its speech balloon. Its animator states play the character's sounds through it.
/// </summary>
public class Character : MonoBehaviour
{
    private const float RotateDuration = 0.3f;
    private const float WalkSpeed = 2f;
    private const string IdleState = "Idle";
    private const string WalkState = "Walk";
    private const string WaveState = "Wave";

    [SerializeField] private SpeechBalloon _speechBalloon;

    /// <summary>
    /// The character's id in the characters collection.
    /// </summary>
    public int CharacterPanelId;

    public Transform HeadEndPoint;
    public Transform NeckPoint;

    private SoundManager _soundManager;
    private string _pose = IdleState;
    private string _action;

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

    public CharacterAI CharacterAI
    {
        get { return GetComponent<CharacterAI>(); }
    }

    public SpeechBalloon SpeechBalloon
    {
        get { return _speechBalloon.Init(this); }
    }

    private Animator Animator
    {
        get { return GetComponent<Animator>(); }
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

    /// <summary>
    /// Turns to face the position over the rotation time, staying upright.
    /// </summary>
    public void LookAt(Vector3 position, Action onComplete)
    {
        var direction = new Vector3(position.x - transform.position.x, 0f, position.z - transform.position.z);
        RotateTo(Quaternion.LookRotation(direction).eulerAngles, onComplete);
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetPosition(Vector3 position, Vector3 eulerAngles)
    {
        transform.position = position;
        transform.eulerAngles = eulerAngles;
    }

    public void MoveTo(Transform target, Action<Character, bool> onArrive)
    {
        MoveToCustomAnimation(target.position, WalkState, WalkSpeed, onArrive);
    }

    /// <summary>
    /// Walks in the given state at the given speed, then rests and calls back with itself and
    /// true. A walk stopped by Reset does not call back.
    /// </summary>
    public void MoveToCustomAnimation(Vector3 position, string stateName, float speed, Action<Character, bool> onArrive)
    {
        transform.DOKill();
        LookAt(position);
        Animator.Play(stateName);
        transform.DOMove(position, speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(() =>
        {
            Animator.Play(_pose);
            if (onArrive != null)
                onArrive(this, true);
        });
    }

    /// <summary>
    /// Takes the seat in the given state, which holds until the character stands.
    /// </summary>
    public void Sit(Vector3 position, Vector3 eulerAngles, string stateName, Action onSit)
    {
        SetPosition(position, eulerAngles);
        SetPose(stateName);
        onSit();
    }

    public void ChangeSeat(Vector3 position, Vector3 eulerAngles)
    {
        SetPosition(position, eulerAngles);
    }

    /// <summary>
    /// Plays an action state. With a duration the action is held that long; without one it plays
    /// once. Then the character goes back to its pose and calls back.
    /// </summary>
    public void PlayAction(string action, float? duration, Action onComplete = null)
    {
        StopAction();
        _action = action;
        Animator.Play(action);
        var state = Animator.GetBehaviour<GenericAnimationStateBehaviour>();
        state.FinishCallback = () =>
        {
            state.FinishCallback = null;
            _action = null;
            Animator.Play(_pose);
            if (onComplete != null)
                onComplete();
        };
        if (duration.HasValue)
        {
            Animator.SetBool(action, true);
            DOVirtual.DelayedCall(duration.Value, () => Animator.SetBool(action, false), false).SetTarget(this);
        }
    }

    /// <summary>
    /// Ends the running action at once, without its callback.
    /// </summary>
    public void StopAction()
    {
        if (_action == null)
            return;
        DOTween.Kill(this);
        Animator.GetBehaviour<GenericAnimationStateBehaviour>().FinishCallback = null;
        Animator.SetBool(_action, false);
        _action = null;
        Animator.Play(_pose);
    }

    public void Wave(Action onComplete)
    {
        PlayAction(WaveState, null, onComplete);
    }

    /// <summary>
    /// Says each bubble in turn, then calls back.
    /// </summary>
    public void ShowSpeechBubbleGroup(List<SpeechBubbleData> bubbles, Action onComplete)
    {
        Say(bubbles, 0, onComplete);
    }

    private void Say(List<SpeechBubbleData> bubbles, int index, Action onComplete)
    {
        if (index >= bubbles.Count)
        {
            onComplete();
            return;
        }
        SpeechBalloon.Show(LocalizationManager.Instance.GetLocalizedString(bubbles[index].Text), bubbles[index].Duration,
            () => Say(bubbles, index + 1, onComplete));
    }

    /// <summary>
    /// Stops walking and turning, closes the speech balloon and ends the action; with resetPose the
    /// character also leaves its seat pose for Idle.
    /// </summary>
    public void Reset(bool resetPose = true)
    {
        transform.DOKill();
        SpeechBalloon.Hide();
        StopAction();
        if (resetPose)
            SetPose(IdleState);
    }

    private void SetPose(string pose)
    {
        Animator.SetBool(_pose, false);
        _pose = pose;
        Animator.SetBool(pose, true);
        Animator.Play(pose);
    }
}
