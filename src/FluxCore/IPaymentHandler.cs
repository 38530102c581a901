using Core.Model;

namespace FluxCore
{
    /// <summary>
    /// Gives the player what a paid package holds.
    /// </summary>
    public interface IPaymentHandler
    {
        void GivePackage(Package package);
    }
}
