using UnityEngine;
using Zenject;

namespace FluxCore
{
    /// <summary>
    /// One shared instance of a component for the whole game. A subclass registers itself on
    /// Awake; otherwise the first use finds it in the scene or makes it on its own object, kept
    /// across scene loads.
    /// </summary>
    public class SingletonComponent<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        var holder = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(holder);
                        _instance = holder.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Binding method for Zenject: the shared instance, injected by the container asking for it.
        /// </summary>
        public static T Inject(InjectContext context)
        {
            var instance = Instance;
            context.Container.Inject(instance);
            return instance;
        }

        protected virtual void Awake()
        {
            if (_instance == null)
                _instance = this as T;
        }
    }
}
