using System.Collections;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Shown after a won level with what the win gave: the star, the coins (with the extra coins
    /// of leftover moves), event badges and the reward packs reached. The rewards are already
    /// committed; Continue goes back to the café.
    /// </summary>
    public class LevelSuccessPopup : BasePopup
    {
        [Inject] private LoadingManager _loadingManager;

        public TextMeshProUGUI starText;
        public TextMeshProUGUI coinText;
        public TextMeshProUGUI eventBadgeText;
        public TextMeshProUGUI rewardsText;
        public Button continueButton;

        /// <summary>
        /// Fills the reward labels; an absent reward hides its label. With instant false the coin
        /// label counts up to its total.
        /// </summary>
        public void Init(ExchangeData starExchangeData, ExchangeData coinExchangeData, ExchangeData extraCoinExchangeData,
            ExchangeData deliveryEventExchangeData, List<ExchangeData> deliveryRewards, int deliveryRewardRank,
            ExchangeData orangeEventExchangeData, List<ExchangeData> orangeRewards, int orangeRewardRank,
            List<ExchangeData> superHardLevelRewards, bool instant)
        {
            SetLabel(starText, starExchangeData != null ? starExchangeData.Value : 0);
            int coins = coinExchangeData.Value + (extraCoinExchangeData != null ? extraCoinExchangeData.Value : 0);
            coinText.text = coins.ToString();
            if (!instant)
            {
                StartCoroutine(CountUp(coinText, coins));
            }

            ExchangeData badges = deliveryEventExchangeData ?? orangeEventExchangeData;
            SetLabel(eventBadgeText, badges != null ? badges.Value : 0);

            List<string> rewardLines = new List<string>();
            AddRewards(rewardLines, deliveryRewards, deliveryRewardRank);
            AddRewards(rewardLines, orangeRewards, orangeRewardRank);
            AddRewards(rewardLines, superHardLevelRewards, 0);
            rewardsText.gameObject.SetActive(rewardLines.Count > 0);
            rewardsText.text = string.Join("\n", rewardLines);

            continueButton.onClick.RemoveAllListeners();
            continueButton.onClick.AddListener(() =>
            {
                PopupManager.Hide(this);
                _loadingManager.LoadMainScene();
            });
        }

        private static void SetLabel(TextMeshProUGUI label, int amount)
        {
            label.gameObject.SetActive(amount != 0);
            label.text = amount.ToString();
        }

        /// <summary>
        /// Counts the label up from 0 to the amount over about a second.
        /// </summary>
        private static IEnumerator CountUp(TextMeshProUGUI label, int amount)
        {
            for (float time = 0f; time < 1f; time += Time.deltaTime)
            {
                label.text = ((int) (amount * time)).ToString();
                yield return null;
            }
            label.text = amount.ToString();
        }

        /// <summary>
        /// One line per reward of a pack; the rank (1 bronze to 3 gold, 0 none) leads the line.
        /// </summary>
        private static void AddRewards(List<string> lines, List<ExchangeData> rewards, int rank)
        {
            if (rewards == null)
            {
                return;
            }
            foreach (ExchangeData reward in rewards)
            {
                lines.Add((rank > 0 ? rank + ": " : "") + reward.Type + " " + reward.GetValueAsLocalizedKey());
            }
        }
    }
}
