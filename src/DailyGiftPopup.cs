using com.calnero.managers.exchangeManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The daily gift: while it is ready, the claim button picks the gift's reward pack and gives it;
/// otherwise it shows the time left until the next gift.
/// </summary>
public class DailyGiftPopup : BasePopup
{
    private const int DailyGiftActionId = 200009;

    [Inject] private DailyGiftManager _dailyGiftManager;
    [Inject] private ExchangeManager _exchangeManager;

    [SerializeField] private Button ClaimButton;
    [SerializeField] private TextMeshProUGUI RemainingTimeText;

    private void Start()
    {
        ClaimButton.interactable = _dailyGiftManager.IsDailyGiftReady();
        RemainingTimeText.text = System.TimeSpan.FromSeconds((int)_dailyGiftManager.GetRemainingTime()).ToString();
        ClaimButton.onClick.AddListener(OnClaim);
    }

    private void OnClaim()
    {
        if (!_dailyGiftManager.IsDailyGiftReady())
            return;
        var rewardPack = _dailyGiftManager.OnClaim();
        if (rewardPack != null)
            _exchangeManager.CommitExchanges(rewardPack.Rewards, DailyGiftActionId, rewardPack.Id);
        PopupManager.Hide<DailyGiftPopup>();
    }
}
