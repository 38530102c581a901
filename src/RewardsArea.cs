using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using Zenject;

/// <summary>
/// Shows the rewards a popup gives, one item each. The popup commits them when it opens; they are
/// settled under the same reason when the area goes with the popup.
/// </summary>
public class RewardsArea : MonoBehaviour
{
    [Inject] private ExchangeManager _exchangeManager;

    [SerializeField] private InfoBalloonItem ItemTemplate;

    private List<ExchangeData> _rewards = new List<ExchangeData>();
    private int _reasonId;

    public void Init(List<ExchangeData> rewards, int reasonId)
    {
        _rewards = rewards;
        _reasonId = reasonId;
        foreach (var reward in rewards)
        {
            Instantiate(ItemTemplate, transform).Refresh(reward);
        }
    }

    private void OnDestroy()
    {
        _rewards.ForEach(reward => _exchangeManager.SubmitExchange(reward, _reasonId));
    }
}
