using com.calnero.managers.exchangeManager;
using Zenject;

namespace PuzzleCafe.Lobby.Exchange
{
    /// <summary>
    /// Applies utility exchanges: the subtype is the unlimited type and the value its seconds.
    /// </summary>
    public class UnlimitedTypeExchangeHandler
    {
        [Inject] private UnlimitedTypeManager _unlimitedTypeManager;

        public void Exchange(ExchangeData exchange, int reasonId, int reasonItemId)
        {
            _unlimitedTypeManager.Add((UnlimitedType)exchange.SubType, exchange.Value);
        }
    }
}
