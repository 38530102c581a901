/*
 * Fills one exchange row. Utility exchanges show a localized unlimited-time label, other exchanges
 * show the amount as text such as x5, and both get the exchange's sprite.
 */
using com.calnero.localization.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using com.calnero.managers.exchangeManager;

public class BankPackageItem : MonoBehaviour
{
    [SerializeField] protected Image ItemImage;
    [SerializeField] protected TextMeshProUGUI ItemAmount;
    
    [SerializeField] protected LocalizedLabelUI UnlimitedLifeLocalizedLabelUi;

    public void SetData(ExchangeData exchange)
    {
        if (exchange.Type == ExchangeType.Utility)
        {
            // The value is divided by 3600 for the Time placeholder, so 7200 shows as 2.
            UnlimitedLifeLocalizedLabelUi.SetReplacementList("Time", (exchange.Value/3600).ToString());
            UnlimitedLifeLocalizedLabelUi.SetLocalizationTextKey("ui.popup.bank.unlimited");
        }
        else
            ItemAmount.text = $"x{exchange.Value}";
        
        ItemImage.sprite = exchange.GetSprite();
    }
}
