/*
 * Ends the delivery event by comparing the player's event score with three reward thresholds and
 * switching on the matching success or fail visuals. Each gift tier shows its success icon when
 * its threshold is at or below the score. The gold threshold alone decides the background,
 * character, info texts and title. Characters are hidden under the popup's name on open and shown
 * again under that same name in OnClose.
 */
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class DeliveryEventFinishPopup : BasePopup
{
    [Inject] private WeeklyEventManager _weeklyEventManager;
    [Inject] private InventoryManager _inventoryManager;
    [Inject] private CharacterManager _characterManager;

    public Sprite successBgSprite;
    public Sprite failBgSprite;
    public Image bg;

    public GameObject successTitle;
    public GameObject failTitle;

    public GameObject successBruno;
    public GameObject failBruno;

    public GameObject bronzeGiftSuccessIcon;
    public GameObject bronzeGiftFailIcon;
    public GameObject silverGiftSuccessIcon;
    public GameObject silverGiftFailIcon;
    public GameObject goldGiftSuccessIcon;
    public GameObject goldGiftFailIcon;

    public GameObject successInfo;
    public GameObject failInfo;
    public GameObject successInfoSub;
    public GameObject failInfoSub;

    protected void Start()
    {
        WeeklyEventInfo eventInfo = _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent);
        // The score checked is the one whose type the event info names.
        int score = _inventoryManager.GetValue(ExchangeType.Score, eventInfo.scoreType);

        // Each fail icon mirrors its success icon. For example, with thresholds 10, 20 and 30 and
        // a score of 25, bronze and silver show success and gold shows fail.
        bronzeGiftSuccessIcon.SetActive(eventInfo.bronzeRewardAt <= score);
        bronzeGiftFailIcon.SetActive(!bronzeGiftSuccessIcon.activeSelf);

        silverGiftSuccessIcon.SetActive(eventInfo.silverRewardAt <= score);
        silverGiftFailIcon.SetActive(!silverGiftSuccessIcon.activeSelf);

        goldGiftSuccessIcon.SetActive(eventInfo.goldRewardAt <= score);
        goldGiftFailIcon.SetActive(!goldGiftSuccessIcon.activeSelf);

        // Overall success requires reaching the gold threshold, so the example above gets the fail
        // background.
        if (eventInfo.goldRewardAt <= score)
        {
            bg.sprite = successBgSprite;
        }
        else
        {
            bg.sprite = failBgSprite;
        }

        successBruno.SetActive(eventInfo.goldRewardAt <= score);
        failBruno.SetActive(!successBruno.activeSelf);

        successInfo.SetActive(eventInfo.goldRewardAt <= score);
        successInfoSub.SetActive(successInfo.activeSelf);
        failInfo.SetActive(!successInfo.activeSelf);
        failInfoSub.SetActive(!successInfo.activeSelf);

        successTitle.SetActive(eventInfo.goldRewardAt <= score);
        failTitle.SetActive(!successTitle.activeSelf);

        _characterManager.HideCharacters(Data.Name);
    }

    public void OnContinueButtonClick()
    {
        // Continue has no action of its own and simply closes the popup.
        OnCloseButtonClick();
    }

    public void OnCloseButtonClick()
    {
        PopupManager.Hide<DeliveryEventFinishPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();

        _characterManager.ShowCharacters(Data.Name);
    }
}
