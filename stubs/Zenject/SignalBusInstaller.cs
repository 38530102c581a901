// Stand-in for Zenject's SignalBusInstaller: binds SignalBus as a single per container, copied into every
// sub-container, so each scene gets its own bus whose parent is the project bus.
namespace Zenject
{
    public static class SignalBusInstaller
    {
        public static void Install(DiContainer container)
        {
            container.Bind<SignalBus>().AsSingle().CopyIntoAllSubContainers();
        }
    }
}
