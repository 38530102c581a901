using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Shown when the moves run out: offers extra moves for coins (each purchase in a level moves
    /// on to the next offer), or gives the level up as a loss and goes back to the café.
    /// </summary>
    public class LevelOutOfMovesPopup : BasePopup
    {
        [Inject] private OutOfMovesOfferManager _outOfMovesOfferManager;
        [Inject] private Match3ResultTracker _match3ResultTracker;
        [Inject] private LevelManager _levelManager;
        [Inject] private LoadingManager _loadingManager;

        public TextMeshProUGUI moveAmountText;
        public TextMeshProUGUI priceText;
        public Button buyButton;
        public Button giveUpButton;

        public void Init()
        {
            OutOfMovesOfferInfo offerInfo = _outOfMovesOfferManager.GetOfferInfo(MetricsManager.Instance.GetExtraMoveBuyCount());
            moveAmountText.text = "+" + offerInfo.moveAmount;
            priceText.text = offerInfo.coinPrice.ToString();

            buyButton.onClick.RemoveAllListeners();
            buyButton.onClick.AddListener(() =>
            {
                if (_outOfMovesOfferManager.PurchaseOffer(offerInfo))
                {
                    PopupManager.Hide(this);
                }
            });

            giveUpButton.onClick.RemoveAllListeners();
            giveUpButton.onClick.AddListener(GiveUp);
        }

        /// <summary>
        /// Records the loss, sends the fail logs and leaves the level.
        /// </summary>
        private void GiveUp()
        {
            _match3ResultTracker.OnMatch3End(Match3ResultType.Lose, 0, _levelManager.currentLevelData.moveLimit);
            MetricsManager.Instance.SendLevelFailLogs();
            PopupManager.Hide(this);
            _loadingManager.LoadMainScene();
        }
    }
}
