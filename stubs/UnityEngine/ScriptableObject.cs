// Stand-in for UnityEngine.ScriptableObject: a data object that gets Awake and OnEnable when it is made.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> Live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = CreateUnloaded(type);
            so.Loaded();
            return so;
        }

        /// <summary>Makes the object before its serialized state is read; Loaded then sends Awake and OnEnable.</summary>
        internal static ScriptableObject CreateUnloaded(Type type)
        {
            // An abstract type throws here, whereas Unity's CreateInstance logs an error and
            // returns null.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Live.Add(so);
            return so;
        }

        internal void Loaded()
        {
            Message("Awake");
            Message("OnEnable");
        }

        internal void Message(string name)
        {
            for (var t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                if (m == null) continue;
                try { m.Invoke(this, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
        }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            Message("OnDisable");
            Message("OnDestroy");
            Live.Remove(this);
            base.DestroyNow();
        }
    }
}
