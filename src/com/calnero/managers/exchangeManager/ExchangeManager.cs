using System.Collections.Generic;
using PuzzleCafe.Lobby.Exchange;
using UnityEngine;
using Zenject;

namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// Applies rewards and costs to the player's holdings through the handler of each exchange
    /// type. A committed exchange is applied at once, so it is never lost; submitting it later (when
    /// its reward animation ends) settles it. Submitting an exchange that was not committed applies
    /// it then, so each exchange is applied exactly once.
    /// </summary>
    public class ExchangeManager : MonoBehaviour
    {
        [Inject] private ScoreExchangeHandler _scoreExchangeHandler;
        [Inject] private BoosterExchangeHandler _boosterExchangeHandler;
        [Inject] private UnlimitedTypeExchangeHandler _unlimitedTypeExchangeHandler;

        private readonly List<ExchangeData> _committed = new List<ExchangeData>();

        public void CommitExchange(ExchangeData exchange, int reasonId = 0, int reasonItemId = 0)
        {
            Apply(exchange, reasonId, reasonItemId);
            _committed.Add(exchange);
        }

        public void CommitExchanges(List<ExchangeData> exchanges, int reasonId = 0, int reasonItemId = 0)
        {
            foreach (var exchange in exchanges)
                CommitExchange(exchange, reasonId, reasonItemId);
        }

        public void SubmitExchange(ExchangeData exchange, int reasonId = 0, int reasonItemId = 0)
        {
            if (!_committed.Remove(exchange))
                Apply(exchange, reasonId, reasonItemId);
        }

        private void Apply(ExchangeData exchange, int reasonId, int reasonItemId)
        {
            switch (exchange.Type)
            {
                case ExchangeType.Score:
                    _scoreExchangeHandler.Exchange(exchange, reasonId, reasonItemId);
                    break;
                case ExchangeType.Booster:
                    _boosterExchangeHandler.Exchange(exchange, reasonId, reasonItemId);
                    break;
                case ExchangeType.Utility:
                    _unlimitedTypeExchangeHandler.Exchange(exchange, reasonId, reasonItemId);
                    break;
            }
        }
    }
}
