// Stand-in for Zenject's MonoInstaller and MonoInstaller<TDerived>: an installer component; its context injects it
// (Container) and runs its InstallBindings.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container { get { return _container; } }

        public abstract void InstallBindings();
    }

    public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }
}
