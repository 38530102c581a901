// Stand-in for UnityEngine.SceneManagement.Scene: a handle to a loaded scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int handle) { _handle = handle; }

        public int handle { get { return _handle; } }
        public string name { get { return SceneManager.NameOf(_handle); } }
        /// <summary>
        /// The path is always made from the name under Assets/Scenes. Unity gives the path of the
        /// actual scene asset.
        /// </summary>
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public bool isLoaded { get { return SceneManager.IsLoaded(_handle); } }

        public bool IsValid() { return _handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            int h = _handle;
            return Engine.SceneObjects().Where(g => g.SceneHandle == h && g.transform.parent == null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a._handle == b._handle; }
        public static bool operator !=(Scene a, Scene b) { return a._handle != b._handle; }
        public override bool Equals(object other) { return other is Scene s && s._handle == _handle; }
        public override int GetHashCode() { return _handle; }
    }
}
