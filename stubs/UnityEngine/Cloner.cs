// Part of the engine stand-in: Instantiate. A GameObject is copied with its children and components; the
// game's serialized fields are copied by Unity's rules, with references inside the copied hierarchy pointing
// at the copies. The copy is in the active scene (or its parent's) and gets Awake and OnEnable once whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateUnloaded(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                copy.Loaded();
                return copy;
            }
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, new Dictionary<Object, Object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            Engine.Suspend();
            GameObject root;
            try
            {
                int scene = parent != null ? parent.gameObject.SceneHandle : SceneManagement.SceneManager.GetActiveScene().handle;
                root = CloneTree(sourceGo, scene, map);
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                root.name = sourceGo.name + "(Clone)";
                var src = sourceGo.transform;
                root.transform.SetParentInternal(parent);
                if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
                else if (parent != null && worldStays) { root.transform.position = src.position; root.transform.rotation = src.rotation; }
            }
            finally { Engine.Resume(); }
            if (root.IsBlank && root.activeSelf) Engine.BlankCloned?.Invoke(root);
            Engine.RefreshActivation(root);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CloneTree(GameObject src, int scene, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, scene) { tag = src.tag, layer = src.layer, IsBlank = src.IsBlank };
            if (!src.activeSelf) dst.SetActive(false);
            map[src] = dst;
            if (src.transform is RectTransform srt)
            {
                dst.transform.MakeRect();
                var drt = (RectTransform)dst.transform;
                drt.anchorMin = srt.anchorMin; drt.anchorMax = srt.anchorMax; drt.pivot = srt.pivot; drt.sizeDelta = srt.sizeDelta;
            }
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src.transform] = dst.transform;
            foreach (var c in src.ComponentList)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.AttachComponent(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (var child in src.transform.Children)
            {
                var childCopy = CloneTree(child.gameObject, scene, map);
                childCopy.transform.SetParentInternal(dst.transform);
            }
            return dst;
        }

        /// <summary>Copies serialized state. Engine stand-in types copy all their own fields but events; game
        /// types copy their serialized fields.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                bool engine = Serialization.IsEngineType(t);
                var fields = engine
                    ? t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    : Array.FindAll(Serialization.Fields(t), f => f.DeclaringType == t);
                foreach (var f in fields)
                {
                    // UnityEvent fields are skipped, so a copy starts with empty events, while
                    // Unity serializes persistent listeners and Instantiate copies them.
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (Serialization.ElementType(type) != null)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (Serialization.IsSerializableClass(type) && depth < 10)
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in Serialization.Fields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
