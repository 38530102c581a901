// Stand-in for UnityEngine.Resources: reads the game's data/Resources folder. A data file becomes a TextAsset,
// or fills a ScriptableObject from its JSON; a prefab or art that is not written is made blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        internal static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance) { return LoadFrom(Root, path, systemTypeInstance); }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(Root, Path.Combine(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f.Replace(".prefab.json", ".json")))).Replace('\\', '/'))
                .Distinct().Select(p => Load(p, systemTypeInstance)).Where(o => o != null).ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var all = new List<Object>();
            foreach (var o in Engine.AllObjects())
            {
                if (type.IsInstanceOfType(o)) all.Add(o);
                foreach (var c in o.ComponentList) if (type.IsInstanceOfType(c)) all.Add(c);
            }
            all.AddRange(ScriptableObject.Live.Where(type.IsInstanceOfType));
            all.AddRange(Cache.Values.Where(o => o && type.IsInstanceOfType(o) && !all.Contains(o)));
            return all.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var key in Cache.Where(p => p.Value == assetToUnload).Select(p => p.Key).ToList()) Cache.Remove(key);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        /// <summary>Loads path (without extension) under root as the given type; shared with AssetBundle.</summary>
        internal static Object LoadFrom(string root, string path, Type type)
        {
            var key = root + "|" + path + "|" + type.FullName;
            if (Cache.TryGetValue(key, out var cached) && cached) return cached;
            var file = FindFile(root, path);
            var name = Path.GetFileName(path);
            Object result;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateUnloaded(type);
                if (file != null) JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                else { Blank.Fill(so, 0); (so as ISerializationCallbackReceiver)?.OnAfterDeserialize(); }
                so.name = name;
                so.Loaded();
                result = so;
            }
            else if (file != null && !file.EndsWith(".prefab.json", StringComparison.Ordinal) && (type == typeof(TextAsset) || type == typeof(Object)))
                result = new TextAsset(File.ReadAllBytes(file));
            else if (type == typeof(TextAsset))
                return null;
            else if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Prefab(root + "|" + path, name, file);
                if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                result = prefab.GetComponent(type) ?? Engine.AddBlank(prefab, type);
            }
            else if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            else
                result = (Object)Activator.CreateInstance(type);
            result.name = name;
            Cache[key] = result;
            return result;
        }

        /// <summary>A blank prefab. Where the code never asks for the components the prefab holds, a view file
        /// (path.prefab.json, {"Components": ["TypeName", ...]}) names them, in the plainest form of the prefab;
        /// the values a component's fields hold (a named one's or one the object already holds) may follow under its type name, the blank entries of a list of
        /// references under "Lists" (their number, or the kind of each), the views of the children the code
        /// looks for by name under "Children" (a child it already has, or a new one), and under "ToggleGroup" the
        /// child whose group its toggles join.</summary>
        private static GameObject Prefab(string key, string name, string file)
        {
            if (Cache.TryGetValue(key, out var o) && o is GameObject existing && existing) return existing;
            var prefab = new GameObject(name, 0);
            prefab.MakeBlank();
            Cache[key] = prefab;
            if (file != null && file.EndsWith(".prefab.json", StringComparison.Ordinal))
                ApplyView(prefab, JObject.Parse(File.ReadAllText(file)));
            return prefab;
        }

        /// <summary>The type a view or controller file names by its full name, in whichever assembly holds it.</summary>
        internal static Type Kind(string typeName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
        }

        internal static void ApplyView(GameObject go, JObject view)
        {
            var components = new List<Component>();
            foreach (var typeName in view["Components"]?.ToObject<List<string>>() ?? new List<string>())
            {
                var c = Engine.AddBlank(go, Kind(typeName));
                if (view[typeName] != null) JsonUtility.FromJsonOverwrite(view[typeName].ToString(), c);
                components.Add(c);
            }
            // Values for a part the object already holds follow under its type name too.
            foreach (var c in go.ComponentList.Except(components).Where(c => view[c.GetType().Name] != null).ToList())
                JsonUtility.FromJsonOverwrite(view[c.GetType().Name].ToString(), c);
            foreach (var list in (view["Lists"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var owner = components.First(c => Serialization.Fields(c.GetType()).Any(f => f.Name == list.Name));
                if (list.Value is JArray kinds)
                    Blank.FillList(owner, list.Name, 0, kinds.Select(k => Kind((string)k)).ToArray());
                else
                    Blank.FillList(owner, list.Name, (int)list.Value, new Type[0]);
            }
            // A view may name the child whose toggle group the toggles of the prefab join.
            if (view["ToggleGroup"] != null)
                foreach (var toggle in go.GetComponentsInChildren<UI.Toggle>(true))
                    toggle.group = go.transform.Find((string)view["ToggleGroup"]).GetComponent<UI.ToggleGroup>();
            foreach (var child in (view["Children"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                var childObject = go.transform.Find(child.Name)?.gameObject;
                if (childObject == null)
                {
                    childObject = new GameObject(child.Name, go.SceneHandle);
                    childObject.MakeBlank();
                    childObject.transform.SetParentInternal(go.transform);
                }
                ApplyView(childObject, (JObject)child.Value);
            }
        }

        internal static string FindFile(string root, string path)
        {
            var full = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        internal static void ResetState()
        {
            foreach (var o in Cache.Values) if (o) o.DestroyNow();
            Cache.Clear();
        }
    }
}
