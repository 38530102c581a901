/*
 * A serializable spin package. Its weight drives weighted picking, and its Order sorts the
 * collection. Exactly five rewards make it a jackpot.
 */
using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

[Serializable]
public class SpinPackage : IWeighted
{
    public string Name;
    public string Text;

    public int Weight;
    public int Order;
    public List<ExchangeData> Rewards;

    public override string ToString()
    {
        return Name;
    }

    public int GetWeight()
    {
        return Weight;
    }

    public bool IsJackpot()
    {
        return Rewards.Count == 5;
    }
}
