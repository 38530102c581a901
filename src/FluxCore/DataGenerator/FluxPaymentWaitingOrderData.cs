namespace FluxCore.DataGenerator
{
    /// <summary>A purchase whose receipt is not yet confirmed: the order and its status.</summary>
    public class FluxPaymentWaitingOrderData
    {
        public int OrderId;
        public int Status;

        public FluxPaymentWaitingOrderData(int orderId, int status)
        {
            OrderId = orderId;
            Status = status;
        }
    }
}
