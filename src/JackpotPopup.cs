/*
 * Shows the jackpot rewards of one spin package. On start it hides the spin popup and the
 * characters, then fills one reward item per reward. Init must run before Start, because Start
 * reads the package. A click or the escape key closes the popup once, sending the reward items
 * flying first. Closing shows the characters again.
 */
using System.Collections.Generic;
using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

public class JackpotPopup : BasePopup, IPointerClickHandler
{
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private CharacterManager _characterManager;
    [Inject] private LocalizationManager _localizationManager;

    [SerializeField] private List<SpinRewardItem> SpinRewardItems;

    private SpinPackage _package;
    private bool _closing;

    public void Init(SpinPackage package)
    {
        _package = package;
    }

    private void Start()
    {
        PopupManager.Hide<SpinPopup>();
        _characterManager.HideCharacters("SpinRewardPopup");
        // Loops over the reward count, so SpinRewardItems needs at least as many entries as the
        // package has rewards.
        for (int i = 0; i < _package.Rewards.Count; i++)
        {
            SpinRewardItems[i].Init(_package.Rewards[i]);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (_closing)
        {
            return;
        }
        _closing = true;
        foreach (var spinRewardItem in SpinRewardItems)
        {
            // Each item moves up to the popup's grandparent, so its fly animation is no longer
            // inside the popup being hidden.
            spinRewardItem.transform.parent = transform.parent.parent;
            spinRewardItem.FlyTween();
        }
        PopupManager.Hide<JackpotPopup>();
    }

    #region CloseListeners

    public override void OnClose()
    {
        base.OnClose();
        _characterManager.ShowCharacters("SpinRewardPopup");
    }

    public override void OnEscapePressed()
    {
        OnPointerClick(null);
    }

    #endregion
}
