// Stand-in for Zenject's Installer<TDerived>: Install(container) builds the installer through the container and runs
// its InstallBindings, so one installer can call another.
namespace Zenject
{
    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            container.Instantiate<TDerived>().InstallBindings();
        }
    }
}
