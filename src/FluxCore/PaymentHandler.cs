using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using Core.Model;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// Turns packages into the exchanges they hold and commits those of a paid package.
    /// </summary>
    public class PaymentHandler : IPaymentHandler
    {
        private const int PurchaseReasonId = 200300;

        [Inject] private ExchangeManager _exchangeManager;

        /// <summary>The package's exchanges; false when it holds none, so it cannot be sold.</summary>
        public static bool PackageToExchange(Package package, out List<ExchangeData> exchanges)
        {
            exchanges = new List<ExchangeData>(package.exchanges);
            return exchanges.Count > 0;
        }

        public void GivePackage(Package package)
        {
            List<ExchangeData> exchanges;
            if (PackageToExchange(package, out exchanges))
                _exchangeManager.CommitExchanges(exchanges, PurchaseReasonId);
        }
    }
}
