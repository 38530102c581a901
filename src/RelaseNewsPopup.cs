/*
 * Shows the Newspaper given as the popup's first parameter, along with a fixed reward pack. On
 * Start it commits the pack's exchanges, removes the newspaper and fills in the labels. It also
 * hides the HUD. Claiming submits each exchange and hides the popup, and closing shows the HUD
 * again.
 */
using System.Collections.Generic;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class RelaseNewsPopup : BasePopup
{
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private NewspaperManager _newspaperManager;
    [Inject] private RewardPackManager _rewardPackManager;

    [SerializeField] private Button ClaimButton;
    [SerializeField] private TextMeshProUGUI RewardText;
    [SerializeField] private Image RewardImage;
    [SerializeField] private Image ContentImage;
    [SerializeField] private LocalizedLabelUI TitleLabel;
    [SerializeField] private LocalizedLabelUI ContentLabel;

    private Newspaper _newspaper;
    private List<ExchangeData> _rewards;
    
    private void Start()
    {
        _newspaper = Data.Parameters[0] as Newspaper;
        
        _rewards = _rewardPackManager.Get("Newspaper-RelaseNews").Rewards;
        _exchangeManager.CommitExchanges(_rewards);
        _newspaperManager.RemoveNewspaper(_newspaper);
        
        // Only the first reward's value and sprite are shown, even when the pack holds more.
        RewardText.text = _rewards[0].Value.ToString();
        RewardImage.sprite = _rewards[0].GetSprite();
        ContentImage.sprite = _newspaper.Sprite;
        
        TitleLabel.SetLocalizationTextKey(_newspaper.Title);
        ContentLabel.SetLocalizationTextKey(_newspaper.Text);
        ClaimButton.onClick.AddListener(OnClaim);
        
        
        // Uses the same "RelaseNewsPopup" key as the CreateShowAll call in OnClose, so that call
        // undoes this hide.
        _signalBus.Fire(HudDisplaySignal.CreateHideAll("RelaseNewsPopup"));
    }

    private void OnClaim()
    {
        _rewards.ForEach(ed => _exchangeManager.SubmitExchange(ed));
        
        PopupManager.Hide<RelaseNewsPopup>();
    }
    
    public override void OnClose()
    {
        base.OnClose();
        _signalBus.Fire(HudDisplaySignal.CreateShowAll("RelaseNewsPopup"));
    }

    /// <summary>
    /// No animation plays; the callback runs at once, so showing and hiding finish immediately.
    /// </summary>
    public override void PlayShowAnimation(System.Action callback = null)
    {
        callback?.Invoke();
    }

    public override void PlayHideAnimation(System.Action callback = null)
    {
        callback?.Invoke();
    }

    /// <summary>
    /// Left empty, so pressing Escape does nothing for this popup.
    /// </summary>
    public override void OnEscapePressed()
    {
    }
}
