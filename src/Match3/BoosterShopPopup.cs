/*
 * Sells one booster pack for coins. Init reads the price and amount from the settings, fills the
 * labels, and rewires both buttons for the given booster type. Buying checks the coin balance,
 * takes the coins, adds the boosters, refreshes every booster slot in the scene and closes. The
 * close button, Escape and a finished purchase all close the same way and unlock the board when a
 * level is running.
 */
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Sells a pack of one booster for coins (price and amount from the "BoosterShop.Price" and
    /// "BoosterShop.Amount" settings). After a purchase the booster slots show their new counts.
    /// </summary>
    public class BoosterShopPopup : BasePopup
    {
        /// <summary>
        /// This action number is passed with the booster type to both inventory changes.
        /// </summary>
        private const int BoosterBuyLogAction = 100010;

        [Inject] private InventoryManager _inventoryManager;
        [Inject] private GameConfigurationManager _configurationManager;

        public TextMeshProUGUI amountText;
        public TextMeshProUGUI priceText;
        public Button buyButton;
        public Button closeButton;

        public void Init(BoosterType boosterType)
        {
            // By default the pack costs 900 coins for 3 boosters.
            int price = _configurationManager.GetIntConfiguration("BoosterShop.Price", 900);
            int amount = _configurationManager.GetIntConfiguration("BoosterShop.Amount", 3);
            amountText.text = "x" + amount;
            priceText.text = price.ToString();

            // Old listeners are removed first, so calling Init again does not stack purchases.
            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() =>
            {
                // With too few coins the tap does nothing and the popup stays open.
                if (_inventoryManager.GetValue(ExchangeType.Score, (int) ScoreType.Coin) < price)
                {
                    return;
                }
                // The negative amount deducts the price. With 1000 coins and the default price,
                // 100 remain.
                _inventoryManager.Process(new ExchangeData(ExchangeType.Score, (int) ScoreType.Coin, -price), BoosterBuyLogAction, (int) boosterType);
                _inventoryManager.Process(new ExchangeData(ExchangeType.Booster, (int) boosterType, amount), BoosterBuyLogAction, (int) boosterType);
                // FindObjectsOfType finds only active objects, so hidden slots are not refreshed.
                foreach (BoosterItem item in FindObjectsOfType<BoosterItem>())
                {
                    item.RefreshAfterBuy();
                }
                Close();
            });
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(Close);
        }

        public override void OnEscapePressed()
        {
            Close();
        }

        /// <summary>
        /// In a level the board was locked while the shop was open.
        /// </summary>
        private void Close()
        {
            PopupManager.Hide(this);
            // Outside a level there is no StateManager, so closing only hides the popup.
            if (StateManager.Instance != null)
            {
                StateManager.Instance.UnlockUserActions();
            }
        }
    }
}
