namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Subtypes of Utility exchanges: what becomes unlimited for a while.
    /// </summary>
    public enum UnlimitedType
    {
        Life = 1
    }
}
