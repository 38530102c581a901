// Stand-in for Zenject's ProjectContext: the one context of the whole run, kept across scene loads. The host makes
// it with its installers and calls Run; every SceneContext's container is a child of its container.
using UnityEngine;

namespace Zenject
{
    public class ProjectContext : Context
    {
        private static ProjectContext _instance;

        public static bool HasInstance { get { return _instance != null; } }

        public static ProjectContext Instance
        {
            get
            {
                if (_instance == null) throw new ZenjectException("No ProjectContext is running; the host makes one and calls Run.");
                return _instance;
            }
        }

        /// <summary>Keeps the object across loads, activates it, installs, builds the NonLazy bindings, then
        /// calls IInitializable.Initialize in binding order.</summary>
        public override void Run()
        {
            if (Container != null) throw new ZenjectException("ProjectContext.Run was called twice.");
            if (HasInstance) throw new ZenjectException("A ProjectContext is already running.");
            _instance = this;
            DontDestroyOnLoad(gameObject);
            gameObject.SetActive(true);
            Install(new DiContainer());
            Container.ResolveRoots();
            Initialize();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (ReferenceEquals(_instance, this)) _instance = null;
        }
    }
}
