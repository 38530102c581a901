using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using UnityEngine;

/// <summary>
/// Shop card of a pack or starter pack: it lists every item the package holds.
/// </summary>
public class BankSpecialPackage : BankPackageBase
{
    [SerializeField] protected BankPackageItem ItemPrefab;
    [SerializeField] protected Transform ItemContainer;

    protected override void InitExchangeData(List<ExchangeData> exchanges)
    {
        foreach (var exchange in exchanges)
            Instantiate(ItemPrefab, ItemContainer).SetData(exchange);
    }
}
