using com.calnero.managers.exchangeManager;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// One reward of a spin package: its icon and amount. Flying it out hands the reward to the
/// player when the tween ends, and the item is gone.
/// </summary>
public class SpinRewardItem : MonoBehaviour
{
    [Inject] private ExchangeManager _exchangeManager;

    [SerializeField] private Image Icon;
    [SerializeField] private TextMeshProUGUI Amount;

    private ExchangeData _reward;

    public void Init(ExchangeData reward)
    {
        _reward = reward;
        Icon.sprite = reward.GetSprite();
        Amount.text = reward.GetValueAsLocalizedKey();
    }

    public void FlyTween()
    {
        transform.DOScale(0f, 0.5f).OnComplete(() =>
        {
            if (_reward != null)
                _exchangeManager.SubmitExchange(_reward);
            Destroy(gameObject);
        });
    }
}
