using System;
using UnityEngine;
using Zenject;

/// <summary>
/// Base of every popup that PopupManager shows. It holds the data the popup was shown with and
/// plays the popup's enter and exit states on its animator; the manager calls OnClose when the
/// popup closes, OnEscapePressed on the back key and OnOutsideClick on a tap on the blocker.
/// </summary>
public class BasePopup : MonoBehaviour
{
    private const string EnterState = "Popup_Enter";
    private const string ExitState = "Popup_Exit";

    [SerializeField] protected Animator Animator;

    [Inject] public PopupManager PopupManager { get; private set; }

    public PopupData Data { get; set; }

    /// <summary>
    /// Runs the callback when the enter state has played through.
    /// </summary>
    public virtual void PlayShowAnimation(Action callback = null)
    {
        Animator.GetBehaviour<PopupEnterState>().StateExit = callback;
        Animator.Play(EnterState);
        Animator.Update(0);
    }

    /// <summary>
    /// Runs the callback once the animator has entered the exit state, so the popup is closed
    /// even where the exit state is never left.
    /// </summary>
    public virtual void PlayHideAnimation(Action callback = null)
    {
        Animator.GetBehaviour<PopupExitState>().StateEnter = callback;
        Animator.Play(ExitState);
        Animator.Update(0);
    }

    /// <summary>Called by PopupManager when the popup has closed, just before it is destroyed.</summary>
    public virtual void OnClose()
    {
    }

    /// <summary>The back key closes the popup unless a popup says otherwise.</summary>
    public virtual void OnEscapePressed()
    {
        PopupManager.Hide(this);
    }

    /// <summary>A tap outside the popup does nothing unless a popup says otherwise.</summary>
    public virtual void OnOutsideClick()
    {
    }

    protected virtual void OnDestroy()
    {
    }
}
