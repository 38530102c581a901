// Stand-in for UnityEngine.AssetBundle: a bundle is a folder of data files (data/AssetBundles/<name>), read
// as Resources reads its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> Loaded = new List<AssetBundle>();
        private string _folder;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle { _folder = path, name = Path.GetFileName(path.TrimEnd('/', '\\')) };
            if (Loaded.Any(b => b.name == bundle.name))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            Loaded.Add(bundle);
            return bundle;
        }


        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in Loaded.ToList()) b.Unload(unloadAllObjects); }

        public bool Contains(string name) { return Resources.FindFile(_folder, name) != null; }

        /// <summary>
        /// Names are paths relative to the bundle folder, lowercased, while Unity's names include
        /// the project path under assets/.
        /// </summary>
        public string[] GetAllAssetNames()
        {
            return Directory.GetFiles(_folder, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(_folder, f).Replace('\\', '/').ToLowerInvariant()).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            var path = Path.ChangeExtension(name, null);
            return Resources.FindFile(_folder, path) == null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
                ? null
                : Resources.LoadFrom(_folder, path, type);
        }

        public T[] LoadAllAssets<T>() where T : Object { return GetAllAssetNames().Select(n => LoadAsset<T>(n)).Where(a => a != null).ToArray(); }

        public Object[] LoadAllAssets() { return LoadAllAssets<Object>(); }

        /// <summary>
        /// The argument is ignored, so the bundle is always removed and destroyed; in Unity, false
        /// keeps assets already loaded from the bundle alive.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            Loaded.Remove(this);
            DestroyNow();
        }
    }
}
