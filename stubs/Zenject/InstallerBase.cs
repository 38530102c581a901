// Stand-in for Zenject's InstallerBase: a plain installer; the container that builds it injects itself, and
// InstallBindings adds the bindings.
namespace Zenject
{
    public abstract class InstallerBase
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container { get { return _container; } }

        public abstract void InstallBindings();
    }
}
