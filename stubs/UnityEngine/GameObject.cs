// Stand-in for UnityEngine.GameObject: a named holder of components in a scene, with active flags,
// Awake/OnEnable/OnDisable sent as Unity sends them, and lookup by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private bool _activeSelf = true;
        internal int SceneHandle;

        /// <summary>True for a prefab or scene object that is not written (and its copies): it gets the
        /// component that the code asks for.</summary>
        internal bool IsBlank;

        /// <summary>Marks the object blank. Blank objects stand for UI as much as for anything else, so they
        /// get a RectTransform.</summary>
        internal void MakeBlank()
        {
            IsBlank = true;
            transform.MakeRect();
        }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, SceneManager.GetActiveScene().handle) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal GameObject(string name, int sceneHandle)
        {
            this.name = name;
            SceneHandle = sceneHandle;
            AttachComponent(new Transform());
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)ComponentList[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is kept as a tag here, unlike Unity, which throws a UnityException when the
        /// tag is not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, unlike Unity, which accepts only layers 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        public Scene scene { get { return new Scene(SceneHandle); } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed || SceneHandle == 0) return false;
                var p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Compares the strings only, unlike Unity, which also reports an error when the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Engine.RefreshActivation(this);
        }

        internal void MoveToScene(int handle)
        {
            foreach (var t in transform.SelfAndDescendants()) t.gameObject.SceneHandle = handle;
        }

        internal void AttachComponent(Component c)
        {
            c.AttachTo(this);
            ComponentList.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponent(r);
            // Asking for a Transform returns the existing one here, unlike Unity, which refuses to
            // add a second Transform and logs an error.
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform) || RectTransform.IsUIType(componentType))
            {
                transform.MakeRect();
                if (componentType == typeof(RectTransform)) return transform;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (c is Behaviour b) Engine.RefreshBehaviour(b);
            return c;
        }

        internal void ReplaceTransform(Transform old, Transform replacement)
        {
            ComponentList[ComponentList.IndexOf(old)] = replacement;
        }

        internal void RemoveComponent(Component c) { ComponentList.Remove(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in ComponentList) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return AskBlank(type);
        }

        private Component AskBlank(Type type)
        {
            if (!IsBlank || _destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return Engine.AddBlank(this, type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() { return ComponentList.Where(c => !c._destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return InChildren(includeInactive).SelectMany(g => g.ComponentList).FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c)) ?? AskBlank(type);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return InChildren(includeInactive).SelectMany(g => g.ComponentList.Where(c => !c._destroyed).OfType<T>()).ToArray();
        }

        private IEnumerable<GameObject> InChildren(bool includeInactive)
        {
            // Unity searches the object itself even when it is inactive, then its active children.
            yield return this;
            foreach (var t in transform.SelfAndDescendants().Skip(1))
                if (includeInactive || t.gameObject.activeInHierarchy || (!activeInHierarchy && t.gameObject.activeSelf))
                    yield return t.gameObject;
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject == this)
                    list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split('/');
                foreach (var go in Engine.SceneObjects())
                {
                    if (go.transform.parent != null || go.name != parts[0] || !go.activeInHierarchy) continue;
                    var found = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }


        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag is accepted here, and an undefined one gives an empty array, unlike Unity,
            // which throws a UnityException for a tag that is not defined.
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            var t = transform;
            foreach (var child in t.Children.ToList()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy;
            foreach (var c in ComponentList.ToList())
                if (c is Behaviour b) Engine.Teardown(b, wasActive);
            t.SetParentInternal(null);
            foreach (var c in ComponentList) c._destroyed = true;
            base.DestroyNow();
            Engine.Unregister(this);
        }
    }
}
