// Stand-in for Zenject's SceneContext: the context of one loaded scene. Its container is a child of the project
// container; it binds the scene's ZenjectBinding components, injects the scene's MonoBehaviours and is disposed
// with the scene (its OnDestroy).
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : Context
    {
        /// <summary>Installs into a child of the project container, injects every MonoBehaviour of this scene (inactive
        /// ones too), builds the NonLazy bindings, activates the scene's root objects that were inactive (so their
        /// Awake comes after injection), then calls IInitializable.Initialize in binding order.</summary>
        public override void Run()
        {
            if (Container != null) throw new ZenjectException("SceneContext.Run was called twice.");
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            var scene = gameObject.scene;
            var waiting = scene.GetRootGameObjects().Where(g => g != gameObject && !g.activeSelf).ToList();
            Install(ProjectContext.HasInstance ? new DiContainer(ProjectContext.Instance.Container) : new DiContainer());
            foreach (var root in scene.GetRootGameObjects())
                foreach (var binding in root.GetComponentsInChildren<ZenjectBinding>(true))
                    binding.Bind(Container);
            foreach (var root in scene.GetRootGameObjects())
                foreach (var mb in root.GetComponentsInChildren<MonoBehaviour>(true))
                    if (!(mb is Context) && !(mb is MonoInstaller)) Container.Inject(mb);
            Container.ResolveRoots();
            foreach (var root in waiting) if (root != null) root.SetActive(true);
            Initialize();
        }
    }
}
