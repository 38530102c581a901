/*
 * Shows the player's lives in one of three states: an unlimited-life countdown, full lives, or the
 * current count with time to the next life. At zero lives it also shows a paid refill button.
 * Start records the popup's size, wires the buttons, hides the HUD and characters, draws the state
 * and subscribes to life updates so that the view redraws. The send and ask buttons open the
 * preloaded LifeRequestPopup in the matching mode and close this one. OnClose unsubscribes,
 * restores the HUD and reopens NoStarPopup when Init flagged it; characters are shown again in
 * OnDestroy.
 */
using com.calnero.localization.ui;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Vector2 = UnityEngine.Vector2;

public class LivesPopup : BasePopup
{
    private const string PopupName = "LivesPopup";

    [Inject] private LifeManager _lifeManager;
    [Inject] private UnlimitedTypeManager _unlimitedTypeManager;
    [Inject] private InventoryManager _inventoryManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private CharacterManager _characterManager;

    [SerializeField] private Button RefillButton, CloseButton, SendLifeButton, AskForLifeButton;
    [SerializeField] private LocalizedLabelUI Title, NextText;
    [SerializeField] private TextMeshProUGUI Life, RefillCost;
    [SerializeField] private TimeDifferenceUI Time;
    [SerializeField] private GameObject LivesFull, NextIn;
    [SerializeField] private Image InfiniteImage;

    private const string FullTitleTranslation = "ui.popup.lives.title.full";
    private const string RefillitleTranslation = "ui.popup.lives.title.refill";
    private float initialHeight;
    private float initialWidth;
    private RectTransform rectTransform, refillRectTransform;
    private bool _openedByGetMoreStarPoup;
    /// <summary>
    /// The cost value is stored as a negative number, -900, and the label displays its negation.
    /// </summary>
    private ExchangeData _refillCost = new ExchangeData(ExchangeType.RealMoney, 1, -900);

    /// <summary>
    /// Init must run before the popup closes to take effect; without it the flag stays false and
    /// NoStarPopup is not reopened.
    /// </summary>
    public void Init(bool openedByGetMoreStarPoup)
    {
        _openedByGetMoreStarPoup = openedByGetMoreStarPoup;
    }
    
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        refillRectTransform = this.RefillButton.GetComponent<RectTransform>();
        // The full size is captured once, before any redraw shrinks it, because DisplayLifeGain
        // derives both layouts from these values.
        initialHeight = rectTransform.sizeDelta.y;
        initialWidth = rectTransform.sizeDelta.x;
        CloseButton.onClick.AddListener(Close);
        SendLifeButton.onClick.AddListener(SendLife);
        AskForLifeButton.onClick.AddListener(AskForLives);

        _signalBus.Fire(new HudDisplaySignal(PopupName)
        {
            ShowAll = false,
            ShowTopLeft = true,
            NoInteraction = true,
            BringHudFront = true
        });

        _characterManager.HideCharacters(Data.Name);
        UpdateLivesProcess();
        _lifeManager.OnLifeUpdate += UpdateLivesProcess;
        
        // LifeRequestPopup is preloaded so that the send and ask buttons can open it directly.
        PopupManager.EnsureLoaded<LifeRequestPopup>();
    }

    private void Close()
    {
        PopupManager.Hide<LivesPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();
        if (_openedByGetMoreStarPoup)
        {
            PopupManager.Show<NoStarPopup>();
        }
        _lifeManager.OnLifeUpdate -= UpdateLivesProcess;
        _signalBus.Fire(new HudDisplaySignal(PopupName)
        {
            ShowAll = true,
            NoInteraction = false,
            BringHudFront = false
        });
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        _characterManager.ShowCharacters(Data.Name);
    }

    private void UpdateLivesProcess()
    {
        DisplayLifeGain();
    }

    private void RefillLives()
    {
        // If the inventory cannot process the cost, the bank popup opens instead and the refill
        // button stays wired.
        if (_inventoryManager.Process(_refillCost, 200001, 0))
        {
            LogManager.LogAction(200001);
            // Removing the listeners before granting lives prevents a second tap from refilling
            // again before the popup closes.
            RefillButton.onClick.RemoveAllListeners();
            // GetMaxGainAmount is the same amount that DisplayLifeGain treats as zero when lives
            // are full.
            _lifeManager.GainLife(_lifeManager.GetMaxGainAmount(), 200001, 0, null);
            Close();
        }
        else
        {
            PopupManager.Show<BankPopup>();
        }
    }

    private void AskForLives()
    {
        PopupManager.Show<LifeRequestPopup>(new LifeRequestPopupData(false));
        Close();
    }
    
    private void SendLife()
    {
        PopupManager.Show<LifeRequestPopup>(new LifeRequestPopupData(true));
        Close();
    }

    private void DisplayLifeGain()
    {
        var life = _lifeManager.GetLife();

        // With unlimited lives, the count is hidden and the countdown shows the remaining
        // unlimited time rather than the time to the next life.
        if (_unlimitedTypeManager.IsActive(UnlimitedType.Life))
        {
            InfiniteImage.gameObject.SetActive(true);
            LivesFull.gameObject.SetActive(false);
            NextIn.gameObject.SetActive(true);
            Life.gameObject.SetActive(false);
            Title.SetLocalizationTextKey("ui.popup.lives.title.infinite");
            NextText.SetLocalizationTextKey("ui.popup.lives.countdown.infinite");
            var time = _unlimitedTypeManager.GetRemainingTime(UnlimitedType.Life);
            Time.SetCountdown(time, 0.5f);
        }
        else
        {
            // A maximum gain of zero means lives are full, so only the full-lives panel and title
            // are shown.
            if (_lifeManager.GetMaxGainAmount() == 0)
            {
                InfiniteImage.gameObject.SetActive(false);
                LivesFull.gameObject.SetActive(true);
                NextIn.gameObject.SetActive(false);
                Life.gameObject.SetActive(false);
                Title.SetLocalizationTextKey(FullTitleTranslation);
            }
            else
            {
                InfiniteImage.gameObject.SetActive(false);
                Title.SetLocalizationTextKey(RefillitleTranslation);
                NextText.SetLocalizationTextKey("ui.popup.lives.countdown.nextlifein");
                LivesFull.gameObject.SetActive(false);
                NextIn.gameObject.SetActive(true);
                Life.gameObject.SetActive(true);
                Life.text = life.ToString();
                var time = _lifeManager.GetNextUpdateRemainingTime();
                Time.SetCountdown(time, 0.5f);
            }
        }

        // RefillLives is added on every update at zero lives; the one added before is removed first,
        // so repeated life updates leave a single listener.
        if (life == 0 && !_unlimitedTypeManager.IsActive(UnlimitedType.Life))
        {
            RefillButton.gameObject.SetActive(true);
            RefillButton.onClick.RemoveListener(RefillLives);
            RefillButton.onClick.AddListener(RefillLives);
            // The stored cost of -900 becomes -1 * -900 = 900 on the label.
            RefillCost.text = (-1 * _refillCost.Value).ToString();
            // With the refill button visible, the popup keeps its full recorded size.
            rectTransform.sizeDelta = new Vector2(initialWidth, initialHeight);
            return;
        }
        
        // Without the refill button, the popup shrinks by the button's height; for example, a 800
        // height with a 120 button gives 680.
        rectTransform.sizeDelta = new Vector2(initialWidth, initialHeight - refillRectTransform.sizeDelta.y);
        RefillButton.gameObject.SetActive(false);
        return;
    }
}
