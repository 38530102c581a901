/*
 * Drives a panel that shows the delivery event's first-try reward text and slides it in from above
 * or back out. Show and Hide each snap to their start position before a 0.5 second tween, so
 * repeated calls always start from a known place.
 */
using com.calnero.localization;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

public class DeliveryEventFirstTryPanel : MonoBehaviour
{
    [Inject] private LocalizationManager _localizationManager;
    [Inject] private WeeklyEventManager _weeklyEventManager;
    [Inject] private SeasonalEventManager _seasonalEventManager;

    public TextMeshProUGUI infoText;

    public void Init()
    {
        // The reward amount fills the Amount placeholder of the key chosen by GetKey.
        infoText.text = _localizationManager.GetLocalizedString(GetKey(), "Amount", _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent).firstTryReward.ToString());
    }
  
    private string GetKey()
    {
        // While the Christmas event is active, a seasonal wording key is used instead.
        if (_seasonalEventManager.IsEventActive(SeasonalEventType.Christmas))
        {
            return "ui.popup.deliveryevent.firsttry.info.seasonal";
        }

        return "ui.popup.deliveryevent.firsttry.info";
    }

    public void Show()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(0f, 1000f);
        rectTransform.DOAnchorPosY(0f, 0.5f).SetEase(Ease.OutSine);
    }

    public void Hide()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(0f, 0f);
        rectTransform.DOAnchorPosY(1000f, 0.5f).SetEase(Ease.InSine);
    }
}
