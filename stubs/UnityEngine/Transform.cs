// Stand-in for UnityEngine.Transform: parent, ordered children, lookup by name, and position, rotation and
// scale kept as plain values relative to the parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return Children.Count; } }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// The parent chain is reduced to one rotation and the lossy scale. A rotated child of a
        /// non-uniformly scaled parent therefore gets no shear, unlike Unity's full local-to-world
        /// matrix.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 pos = position; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentInternal(p);
            gameObject.MoveToScene(p != null ? p.gameObject.SceneHandle : SceneManagement.SceneManager.GetActiveScene().handle);
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (wasActive != gameObject.activeInHierarchy) Engine.RefreshActivation(gameObject);
        }

        internal void SetParentInternal(Transform p)
        {
            if (_parent != null) _parent.Children.Remove(this);
            _parent = p;
            if (p != null) p.Children.Add(this);
        }

        public Transform GetChild(int index) { return Children[index]; }

        public Transform Find(string n)
        {
            var parts = n.Split('/');
            Transform t = this;
            foreach (var part in parts)
            {
                Transform next = null;
                foreach (var c in t.Children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }


        /// <summary>
        /// For a root transform this always gives 0, and SetSiblingIndex does nothing. Unity orders
        /// root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.Children.Remove(this);
            _parent.Children.Insert(Mathf.Clamp(index, 0, _parent.Children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }


        public void Rotate(Vector3 eulers) { _localRotation = _localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in Children.ToArray())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        /// <summary>Swaps this plain transform for a RectTransform, as Unity does when a UI component is added.</summary>
        internal void MakeRect()
        {
            if (this is RectTransform) return;
            var rt = new RectTransform();
            rt._localPosition = _localPosition; rt._localRotation = _localRotation; rt._localScale = _localScale;
            var go = gameObject;
            rt.AttachTo(go);
            go.ReplaceTransform(this, rt);
            if (_parent != null) { int i = _parent.Children.IndexOf(this); _parent.Children[i] = rt; rt._parent = _parent; }
            foreach (var c in Children) { c._parent = rt; rt.Children.Add(c); }
            Children.Clear();
            _destroyed = true;
        }
    }
}
