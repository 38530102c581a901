// Stand-in for Zenject's Context: a component that owns a container and runs its installers (ScriptableObject ones
// first), then drives the container's own IInitializable, ITickable, ILateTickable and IDisposable bindings, in
// binding order, from its messages: Tick in Update, LateTick in LateUpdate, Dispose in OnDestroy.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        private List<ITickable> _tickables = new List<ITickable>();
        private List<ILateTickable> _lateTickables = new List<ILateTickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();
        private bool _running, _disposed;

        public DiContainer Container { get; private set; }

        public IEnumerable<MonoInstaller> Installers { get; set; } = new MonoInstaller[0];

        public IEnumerable<ScriptableObjectInstaller> ScriptableObjectInstallers { get; set; } = new ScriptableObjectInstaller[0];

        /// <summary>Builds the container, installs, and starts the context.</summary>
        public abstract void Run();

        protected void Install(DiContainer container)
        {
            Container = container;
            container.Context = this;
            foreach (var installer in ScriptableObjectInstallers ?? Enumerable.Empty<ScriptableObjectInstaller>())
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var installer in Installers ?? Enumerable.Empty<MonoInstaller>())
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
        }

        /// <summary>Collects the kernel's bindings (building lazy ones) and calls Initialize on each.</summary>
        protected void Initialize()
        {
            var self = GetType();
            var initializables = Container.ResolveLocal<IInitializable>(self);
            _tickables = Container.ResolveLocal<ITickable>(self);
            _lateTickables = Container.ResolveLocal<ILateTickable>(self);
            _disposables = Container.ResolveLocal<IDisposable>(self);
            foreach (var i in initializables) i.Initialize();
            _running = true;
        }

        private void Update()
        {
            if (!_running) return;
            foreach (var t in _tickables) Guard(t.Tick);
        }

        private void LateUpdate()
        {
            if (!_running) return;
            foreach (var t in _lateTickables) Guard(t.LateTick);
        }

        /// <summary>Disposes the container's IDisposables, then its signal buses (so Dispose may still unsubscribe).</summary>
        protected virtual void OnDestroy()
        {
            if (_disposed || Container == null) return;
            _disposed = true;
            _running = false;
            foreach (var d in _disposables) Guard(d.Dispose);
            foreach (var bus in Container.CreatedSignalBuses()) bus.LateDispose();
        }

        private static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
