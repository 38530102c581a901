// Part of the engine stand-in: makes a prefab or scene object that is not written blank. Its serialized
// references are filled with blank objects of their types, as missing art is a blank placeholder; strings
// become empty, lists empty and plain serializable classes new, as Unity's deserialization leaves them. A
// reference to a part the object already holds is that part; an AudioSource plays a blank clip.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    internal static class Blank
    {
        private const int MaxDepth = 5;

        public static void Fill(object target, int depth)
        {
            if (target is AudioSource source && source.clip == null) source.clip = new AudioClip { name = source.name };
            foreach (var f in Serialization.Fields(target.GetType()))
            {
                if (Serialization.IsEngineType(f.DeclaringType)) continue;
                var current = f.GetValue(target);
                if (current != null && !(current is Object o && !o)) continue;
                var value = Make(f.FieldType, f.Name, target, depth);
                if (value != null) f.SetValue(target, value);
            }
        }

        /// <summary>Adds count blank entries to a list of references, as a prefab's view file asks, then one
        /// of each of the given kinds, named after its kind, as parts of the prefab itself.</summary>
        public static void FillList(Component owner, string field, int count, Type[] kinds)
        {
            var f = Serialization.Fields(owner.GetType()).First(x => x.Name == field);
            var list = (IList)f.GetValue(owner);
            for (int i = 0; i < count; i++) list.Add(Make(Serialization.ElementType(f.FieldType), field + i, owner, 1));
            foreach (var kind in kinds) list.Add(Make(kind, kind.Name, owner, 0));
        }

        private static object Make(Type type, string name, object owner, int depth)
        {
            if (type == typeof(string)) return "";
            var element = Serialization.ElementType(type);
            if (element != null) return type.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(type);
            // An engine component of an abstract kind (a LayoutGroup) is one of its concrete kinds in a prefab.
            if (type.IsAbstract && Serialization.IsEngineType(type) && typeof(Component).IsAssignableFrom(type))
                type = type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).OrderBy(t => t.Name).First();
            var holder = (owner as Component)?.gameObject;
            // A field named as a prefab or template holds an asset to copy, not a part of the object.
            bool isAsset = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("template", StringComparison.OrdinalIgnoreCase) >= 0;
            // A reference to one of the game's own parts (of a concrete or an abstract kind) that the object, or
            // one it sits under, already holds points at that part, as the scene or prefab would.
            if (holder != null && !isAsset && !Serialization.IsEngineType(type) && typeof(Component).IsAssignableFrom(type))
                for (var t = holder.transform; t != null; t = t.parent)
                    foreach (var part in t.gameObject.ComponentList)
                        if (!ReferenceEquals(part, owner) && type.IsInstanceOfType(part)) return part;
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            if (Serialization.IsSerializableClass(type))
            {
                if (depth >= MaxDepth) return null;
                var plain = Activator.CreateInstance(type, true);
                Fill(plain, depth + 1);
                return plain;
            }
            if (!typeof(Object).IsAssignableFrom(type) || depth >= MaxDepth) return null;
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                if (holder == null) return null;
                var child = new GameObject(name, isAsset ? 0 : holder.SceneHandle);
                child.MakeBlank();
                if (!isAsset) child.transform.SetParentInternal(holder.transform);
                if (type == typeof(GameObject)) return child;
                if (type == typeof(Transform)) return child.transform;
                var c = child.AddComponent(type);
                Fill(c, depth + 1);
                // Values that a prefab or object sets on its component, where it sets any, are in Resources/Views/<type>.json,
                // with the children it holds as a prefab view names them.
                var values = Resources.Load<TextAsset>("Views/" + type.Name);
                if (values != null)
                {
                    JsonUtility.FromJsonOverwrite(values.text, c);
                    Resources.ApplyView(child, Newtonsoft.Json.Linq.JObject.Parse(values.text));
                }
                return type == typeof(RectTransform) ? child.transform : c;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateUnloaded(type);
                so.name = name;
                Fill(so, depth + 1);
                so.Loaded();
                return so;
            }
            if (type.GetConstructor(Type.EmptyTypes) == null && !type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Any(c => c.GetParameters().Length == 0)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
