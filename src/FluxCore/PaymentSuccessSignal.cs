using Core.Model;

namespace FluxCore
{
    /// <summary>
    /// Fired when a purchase was paid, its receipt checked and its contents given.
    /// </summary>
    public class PaymentSuccessSignal
    {
        public Package Package;

        public PaymentSuccessSignal(Package package)
        {
            Package = package;
        }
    }
}
