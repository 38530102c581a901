// Stand-in for Zenject's ProjectContext: the one context of the whole run, kept across scene loads. The host makes
// it with its installers and calls Run; every SceneContext's container is a child of its container.
using System.Linq;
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
            Engine.BlankCloned = InjectBlankCopy;
            DontDestroyOnLoad(gameObject);
            gameObject.SetActive(true);
            Install(new DiContainer());
            Container.ResolveRoots();
            Initialize();
        }

        /// <summary>A blank prefab stands for one that would carry Zenject's ZenAutoInjecter, so each plain copy
        /// of it is injected by the context of the scene it lands in (or this one).</summary>
        private void InjectBlankCopy(GameObject copy)
        {
            var sceneContext = FindObjectsOfType<SceneContext>().FirstOrDefault(c => c.gameObject.scene == copy.scene && c.Container != null);
            (sceneContext != null ? sceneContext.Container : Container).InjectGameObject(copy);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (ReferenceEquals(_instance, this)) { _instance = null; Engine.BlankCloned = null; }
        }
    }
}
