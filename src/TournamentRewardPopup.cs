using com.calnero.managers.exchangeManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The reward for the player's rank in a finished tournament, opened from its gift box. The
/// rewards are committed when the popup opens and submitted when the player claims them.
/// </summary>
public class TournamentRewardPopup : BasePopup
{
    private const int TournamentRewardActionId = 200400;

    [Inject] private ExchangeManager _exchangeManager;

    [SerializeField] private TextMeshProUGUI RankText;
    [SerializeField] private RectTransform GiftBox;
    [SerializeField] private Button ClaimButton;

    private RewardPack _rewardPack;

    public void Init(int rank, RectTransform giftbox, RewardPack rewardPack)
    {
        _rewardPack = rewardPack;
        RankText.text = rank.ToString();
        GiftBox.position = giftbox.position;
        _exchangeManager.CommitExchanges(rewardPack.Rewards, TournamentRewardActionId, rank);
        ClaimButton.onClick.AddListener(OnClaim);
    }

    private void OnClaim()
    {
        _rewardPack.Rewards.ForEach(reward => _exchangeManager.SubmitExchange(reward, TournamentRewardActionId));
        PopupManager.Hide<TournamentRewardPopup>();
    }
}
