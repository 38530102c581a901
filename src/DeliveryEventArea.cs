using com.calnero.localization;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using TMPro;
using UnityEngine;
using Zenject;

/// <summary>
/// The delivery event's progress: the badges collected, each reward tier (bronze, silver, gold)
/// marked once reached, and the time left, or the ended label once the event has ended.
/// </summary>
public class DeliveryEventArea : MonoBehaviour
{
    [Inject] private WeeklyEventManager _weeklyEventManager;
    [Inject] private InventoryManager _inventoryManager;

    [SerializeField] private TextMeshProUGUI BadgeText;
    [SerializeField] private GameObject BronzeReached;
    [SerializeField] private GameObject SilverReached;
    [SerializeField] private GameObject GoldReached;
    [SerializeField] private SimpleTimeUI RemainingTime;
    [SerializeField] private GameObject EndedLabel;

    public void SetView(bool isEnded)
    {
        var info = _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent);
        var badges = _inventoryManager.GetValue(ExchangeType.Score, (int)info.scoreType);
        BadgeText.text = badges + "/" + info.goldRewardAt;
        BronzeReached.SetActive(info.bronzeRewardAt <= badges);
        SilverReached.SetActive(info.silverRewardAt <= badges);
        GoldReached.SetActive(info.goldRewardAt <= badges);
        RemainingTime.gameObject.SetActive(!isEnded);
        EndedLabel.SetActive(isEnded);
        if (!isEnded)
            RemainingTime.Set((int)_weeklyEventManager.GetRemainingTime(WeeklyEventType.DeliveryEvent));
    }
}
