/*
 * Shows a newspaper item passed as the first parameter, together with the reward pack
 * "Newspaper-DailyDrift". Start commits the pack's exchanges, shows the first reward's value and
 * sprite, fills the image and localized labels, hides the HUD and characters, and adds news
 * badges. Claiming or pressing escape submits each reward and hides the popup. OnClose then runs
 * the data callback and restores the HUD and characters.
 */
using System.Collections.Generic;
using com.calnero.localization.ui;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class NewspaperPopup : BasePopup
{
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private NewspaperManager _newspaperManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private NewspaperAtlasListener _atlasListener;
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private CharacterManager _characterManager;
    [Inject] private RewardPackManager _rewardPackManager;
    [Inject] private BadgeManager _badgeManager;

    [SerializeField] private Button ClaimButton;
    [SerializeField] private TextMeshProUGUI RewardText;
    [SerializeField] private Image RewardImage, ContentImage;
    [SerializeField] private LocalizedLabelUI TitleLabel, ContentLabel;

    private NewspaperData _newsPaperData;
    private List<ExchangeData> _rewards;

    private void Start()
    {
        _newsPaperData = Data.Parameters[0] as NewspaperData;
        _rewards = _rewardPackManager.Get("Newspaper-DailyDrift").Rewards;

        // Exchanges are committed as soon as the popup opens, while each one is submitted only in
        // OnClaim.
        _exchangeManager.CommitExchanges(_rewards, 200021, 0);

        // Only the first reward is displayed, so the pack needs at least one reward.
        RewardText.text = _rewards[0].Value.ToString();
        RewardImage.sprite = _rewards[0].GetSprite();

        ContentImage.sprite = _atlasListener.GetSprite(_newsPaperData);
        TitleLabel.SetLocalizationTextKey(_newsPaperData.Title);
        ContentLabel.SetLocalizationTextKey(_newsPaperData.Text);

        ClaimButton.onClick.AddListener(OnClaim);

        _signalBus.Fire(HudDisplaySignal.CreateHideAll("NewspaperPopup"));
        _characterManager.HideCharacters("NewspaperPopup");
        _badgeManager.AddBadge("taskpopup.asset");
        _badgeManager.AddBadge("taskpopup.news");
        // The key appends episode and order with no separator; for example, episode 3 and order 2
        // give "taskpopup.news.item32".
        _badgeManager.AddBadge("taskpopup.news.item" + _newsPaperData.EpisodeNo + _newsPaperData.Order);
    }

    private void OnClaim()
    {
        _rewards.ForEach(ed => _exchangeManager.SubmitExchange(ed, 200021, 0));
        PopupManager.Hide<NewspaperPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();

        if (Data.Callback != null)
        {
            Data.Callback();
        }

        _signalBus.Fire(HudDisplaySignal.CreateShowAll("NewspaperPopup"));
        _characterManager.ShowCharacters("NewspaperPopup");
    }

    public override void OnEscapePressed()
    {
        // Escape claims the rewards rather than only closing the popup.
        OnClaim();
    }
}
