namespace FluxCore
{
    /// <summary>
    /// Fired when a purchase fails or is cancelled.
    /// </summary>
    public class PaymentFailSignal
    {
    }
}
