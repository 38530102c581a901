/*
 * Sets up one purchasable bank package card from a Package. Init first converts the package into
 * exchanges, and if that fails the card hides itself and nothing else is set up. Otherwise it
 * wires the buy button, shows the store price, loads the icon and badges from the package's app
 * data, and shows the coin amount from the exchanges. BankPopup calls BlockButton and EnableButton
 * around a purchase.
 */
using System.Collections.Generic;
using Core.Model;
using FluxCore;
using UnityEngine;
using UnityEngine.UI;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using TMPro;

public class BankPackageBase : MonoBehaviour
{
    [SerializeField] protected Button BuyButton;
    [SerializeField] protected TextMeshProUGUI CoinAmountLabel;
    [SerializeField] protected TextMeshProUGUI PriceLabel;
    [SerializeField] protected Transform IconContainer;

    [SerializeField] protected GameObject BadgeSale;
    [SerializeField] protected GameObject BadgeMostPopular;
    [SerializeField] protected GameObject BadgeBestPrice;
    
    public virtual void Init(Package data, FluxPaymentManager paymentManager, BankPopup bankPopup)
    {
        List<ExchangeData> exchanges;
        if (!PaymentHandler.PackageToExchange(data, out exchanges))
        {
            gameObject.SetActive(false);
            return;
        }

        BuyButton.onClick.AddListener(() =>
        {
            // When in-app payment is ready, every button in the popup is blocked before the
            // purchase starts. They stay blocked until BankPopup receives a payment success or
            // fail signal. Otherwise a no-connection popup is shown.
            if (paymentManager.IsInAppPaymentReady)
            {
                bankPopup.BlockButtons();
                paymentManager.BuyPackage(data);
            }
            else
                bankPopup.PopupManager.Show<NoConnectionPopup>();
        });

        PriceLabel.text = paymentManager.GetProductInfo(data).localizedPriceString;
        
        InitAppData(data.GetAppData());

        InitExchangeData(exchanges);
    }

    protected virtual void InitAppData(PackageAppData appData)
    {
        if (!string.IsNullOrEmpty(appData.SpriteName))
        {
            // The icon is a prefab under Resources named after SpriteName. If the prefab is
            // missing, the container is left empty with no error.
            var iconPrefab = Resources.Load<GameObject>("Prefabs/MainUI/BankPackageIcons/" + appData.SpriteName);
            if (iconPrefab != null)
                Instantiate(iconPrefab, IconContainer,false);
        }

        BadgeBestPrice.SetActive(appData.BestPrice);
        BadgeMostPopular.SetActive(appData.MostPopular);
        BadgeSale.SetActive(appData.IsSale);
    }

    protected virtual void InitExchangeData(List<ExchangeData> exchanges)
    {
        var mainCoinExchange = exchanges.Find(r => r.Type == ExchangeType.Currency && r.SubType == (int) CurrencyType.Coin);
        CoinAmountLabel.text = mainCoinExchange.Value.ToString();
    }

    public void BlockButton()
    {
        BuyButton.enabled = false;
    }

    public void EnableButton()
    {
        BuyButton.enabled = true;
    }
}
