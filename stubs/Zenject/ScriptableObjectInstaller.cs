// Stand-in for Zenject's ScriptableObjectInstaller and ScriptableObjectInstaller<TDerived>: an installer asset; its
// context injects it (Container) and runs its InstallBindings before the MonoInstallers.
using UnityEngine;

namespace Zenject
{
    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject] private DiContainer _container;

        protected DiContainer Container { get { return _container; } }

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }
}
