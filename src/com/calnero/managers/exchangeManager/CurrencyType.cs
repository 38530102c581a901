namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Subtypes of Currency exchanges; they share the score subtypes' numbers.
    /// </summary>
    public enum CurrencyType
    {
        Coin = 1
    }
}
