/*
 * Full-screen intro that hides the HUD, slides its text sideways and then closes itself. Closing
 * restores the HUD under the same key, and destruction runs the callback passed to Init.
 */
#region

using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

#endregion

public class IntroPopup : BasePopup
{
    [SerializeField]
    protected TextMeshProUGUI Text;

    [Inject]
    private SignalBus _signalBus;

    private Action _onComplete;

    public void Init(Action onComplete)
    {
        _onComplete = onComplete;
    }

    private void Start()
    {
        // The text moves to world x 1143 over 4 seconds and then the popup hides itself, so no
        // user input is needed to close it.
        _signalBus.Fire(HudDisplaySignal.CreateHideAll("IntroPopup"));

        Text.transform.DOMoveX(1143, 4f)
            .OnComplete(() => { PopupManager.Hide<IntroPopup>(); });
    }

    public override void OnClose()
    {
        base.OnClose();
        _signalBus.Fire(HudDisplaySignal.CreateShowAll("IntroPopup"));
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        // Init is optional; without it nothing is called on destroy.
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// Show and hide animations are skipped and the callback runs at once.
    /// </summary>
    public override void PlayShowAnimation(Action callback = null)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public override void PlayHideAnimation(Action callback = null)
    {
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The override has an empty body, so escape has no effect on this popup.
    /// </summary>
    public override void OnEscapePressed()
    {
    }
}
