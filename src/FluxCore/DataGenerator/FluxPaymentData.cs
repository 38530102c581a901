using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "Payment" section: what the player has paid, and purchases still being checked.</summary>
    public class FluxPaymentData : SerializableData
    {
        public int TotalPayment;
        /// <summary>Server time in seconds of the last payment, 0 when none.</summary>
        public int LastPaymentTime;
        public Dictionary<string, FluxPaymentWaitingOrderData> PaymentWaitingOrders = new Dictionary<string, FluxPaymentWaitingOrderData>();
        public Dictionary<string, int> PackageBuyCounts = new Dictionary<string, int>();
    }
}
