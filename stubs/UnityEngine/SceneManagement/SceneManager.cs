// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are loaded by name on the next frame. A single
// load destroys the objects of the scenes that were loaded, except those kept with DontDestroyOnLoad, makes
// the named scene active, and fires sceneUnloaded, activeSceneChanged and sceneLoaded. What a scene holds
// is made by whoever listens to sceneLoaded (the host), as no scene files are written.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private class Pending { public string Name; public LoadSceneMode Mode; public AsyncOperation Operation; }

        internal const int DontDestroyScene = -1;
        private static readonly Dictionary<int, string> Loaded = new Dictionary<int, string>();
        private static readonly List<string> BuildOrder = new List<string>();
        private static readonly List<Pending> Queue = new List<Pending>();
        private static int _nextHandle = 1;
        private static int _active;

        static SceneManager() { Loaded[DontDestroyScene] = "DontDestroyOnLoad"; }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return Loaded.Keys.Count(h => h != DontDestroyScene); } }

        internal static string NameOf(int handle)
        {
            if (handle == DontDestroyScene) return "DontDestroyOnLoad";
            return Loaded.TryGetValue(handle, out var n) ? n : null;
        }

        internal static bool IsLoaded(int handle) { return Loaded.ContainsKey(handle); }
        internal static int BuildIndexOf(string name) { return name == null ? -1 : BuildOrder.IndexOf(name); }

        public static Scene GetActiveScene()
        {
            // Before any load, the first call makes an unnamed scene on the spot. Unity has an
            // active scene from startup.
            if (_active == 0) { _active = _nextHandle++; Loaded[_active] = ""; }
            return new Scene(_active);
        }

        public static Scene GetSceneAt(int index) { return new Scene(Loaded.Keys.Where(h => h != DontDestroyScene).ElementAt(index)); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Enqueue(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Enqueue(sceneName, mode); }

        private static AsyncOperation Enqueue(string name, LoadSceneMode mode)
        {
            // Any name is accepted and loads. Unity refuses to load a scene that is not in the
            // build settings and logs an error.
            if (!BuildOrder.Contains(name)) BuildOrder.Add(name);
            var op = new AsyncOperation();
            Queue.Add(new Pending { Name = name, Mode = mode, Operation = op });
            return op;
        }

        /// <summary>Runs at the start of a frame: the first queued load happens.</summary>
        internal static void ProcessLoads()
        {
            if (Queue.Count == 0) return;
            var next = Queue[0];
            Queue.RemoveAt(0);
            var old = GetActiveScene();
            if (next.Mode == LoadSceneMode.Single)
                foreach (var h in Loaded.Keys.Where(k => k != DontDestroyScene).ToList()) Unload(new Scene(h));
            var scene = new Scene(_nextHandle++);
            Loaded[scene.handle] = next.Name;
            Time.LevelLoaded();
            if (next.Mode == LoadSceneMode.Single)
            {
                _active = scene.handle;
                activeSceneChanged?.Invoke(old, scene);
            }
            sceneLoaded?.Invoke(scene, next.Mode);
            next.Operation.Finish();
        }

        private static void Unload(Scene scene)
        {
            foreach (var go in scene.GetRootGameObjects()) go.DestroyNow();
            Loaded.Remove(scene.handle);
            sceneUnloaded?.Invoke(scene);
        }

        internal static void ResetState()
        {
            Loaded.Clear();
            Queue.Clear();
            _active = 0;
            Loaded[DontDestroyScene] = "DontDestroyOnLoad";
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
