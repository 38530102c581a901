// The host's entry to the engine stand-in, the one class Unity itself lacks. Step runs one frame with a given
// time step: scene loads, Start, Update, Invoke, coroutines, animators, LateUpdate, end-of-frame coroutines and
// delayed Destroy, with MonoBehaviour messages sent by reflection as Unity sends them, and OnMouseDown to the object
// under a tap. Reset clears the engine for a fresh start in the same process; AddBlank adds a component whose
// serialized references are blank objects; Tap and SetApplicationFocus are what the device does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private class Invocation { public MonoBehaviour Owner; public string Method; public float Time; public float Rate; }
        private class PendingDestroy { public Object Target; public float Time; }

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Invocation> Invocations = new List<Invocation>();
        private static readonly List<PendingDestroy> Destroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        private static int _suspended;

        /// <summary>Told of each copy of a blank prefab made by Instantiate, before its Awake (Zenject injects it).</summary>
        internal static Action<GameObject> BlankCloned;
        private static bool _inEndOfFrame;

        internal static void Register(GameObject go) { Objects.Add(go); }
        internal static void Unregister(GameObject go) { Objects.Remove(go); }

        internal static List<GameObject> AllObjects() { return Objects.Where(g => !g._destroyed).ToList(); }

        internal static List<GameObject> SceneObjects() { return Objects.Where(g => g.SceneHandle != 0 && !g._destroyed).ToList(); }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManager.ProcessLoads();
            foreach (var mb in Behaviours.ToList())
            {
                if (mb.Started || !mb.EnabledState || mb._destroyed) continue;
                mb.Started = true;
                if (Send(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            SendMouseDown();
            SendToStarted("Update");
            foreach (var inv in Invocations.ToList())
            {
                if (!Invocations.Contains(inv) || Time.time < inv.Time) continue;
                if (inv.Rate > 0f) inv.Time += inv.Rate; else Invocations.Remove(inv);
                Send(inv.Owner, inv.Method, null);
            }
            RunCoroutines(false);
            foreach (var animator in Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.ComponentList.OfType<Animator>()).ToList())
            {
                try { animator.Update(deltaTime); }
                catch (Exception e) { Debug.LogException(e); }
            }
            SendToStarted("LateUpdate");
            _inEndOfFrame = true;
            RunCoroutines(true);
            _inEndOfFrame = false;
            foreach (var d in Destroys.ToList())
            {
                if (d.Time > Time.time) continue;
                Destroys.Remove(d);
                if (d.Target) d.Target.DestroyNow();
            }
        }

        /// <summary>Destroys every object and forgets all engine state except saved data, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.Where(g => g.transform.parent == null).ToList()) go.DestroyNow();
            foreach (var so in ScriptableObject.Live.ToList()) so.DestroyNow();
            Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Invocations.Clear(); Destroys.Clear();
            Time.ResetClock();
            SceneManager.ResetState();
            Application.ResetState();
            PlayerPrefs.Reload();
            Resources.ResetState();
            AssetBundle.UnloadAllAssetBundles(true);
        }

        /// <summary>Adds a component as a scene or prefab object that is not written would have it: its
        /// serialized references are filled with blank objects of their types before its Awake.</summary>
        public static Component AddBlank(GameObject go, Type type)
        {
            _suspended++;
            go.MakeBlank();
            Component c;
            try
            {
                c = go.AddComponent(type);
                Blank.Fill(c, 0);
            }
            finally { _suspended--; }
            RefreshActivation(go);
            return c;
        }

        /// <summary>Taps the touch screen at the screen point, as a player does; the next frame sees the press.</summary>
        public static void Tap(Vector3 screenPoint) { Input.Tap(screenPoint); }

        /// <summary>Sends OnMouseDown to the front object (by sorting order, then the later made) whose sprites, its
        /// own or its children's, lie under this frame's tap, as Unity does from colliders. Missing art is a blank sprite.</summary>
        private static void SendMouseDown()
        {
            if (!Input.GetMouseButtonDown(0) || Camera.main == null) return;
            var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var hit = Objects.Where(g => g.activeInHierarchy && g.ComponentList.Any(c => c is MonoBehaviour && FindMessage(c.GetType(), "OnMouseDown") != null))
                .SelectMany(g => g.GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled && Under(r, point)).Select(r => (g, r.sortingOrder)))
                .OrderBy(h => h.sortingOrder).LastOrDefault().g;
            if (hit == null) return;
            foreach (var mb in hit.ComponentList.OfType<MonoBehaviour>().ToList()) Send(mb, "OnMouseDown", null);
        }

        private static bool Under(SpriteRenderer r, Vector3 point)
        {
            var size = Vector3.Scale((r.sprite ?? new Sprite()).bounds.size, r.transform.lossyScale);
            var centre = r.transform.position;
            return Mathf.Abs(point.x - centre.x) * 2f <= size.x && Mathf.Abs(point.y - centre.y) * 2f <= size.y;
        }

        /// <summary>Sends the game to the background (false) or back (true), as a device does.</summary>
        public static void SetApplicationFocus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
            Broadcast("OnApplicationPause", !focus);
            Application.SetFocus(focus);
        }

        internal static void Suspend() { _suspended++; }
        internal static void Resume() { _suspended--; }

        internal static void QueueDestroy(Object obj, float t) { Destroys.Add(new PendingDestroy { Target = obj, Time = Time.time + t }); }

        internal static void RefreshActivation(GameObject root)
        {
            if (_suspended > 0) return;
            foreach (var t in root.transform.SelfAndDescendants())
                foreach (var b in t.gameObject.ComponentList.OfType<Behaviour>().ToList())
                    RefreshBehaviour(b);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (_suspended > 0 || b._destroyed) return;
            var go = b.gameObject;
            if (b is MonoBehaviour mb && !Behaviours.Contains(mb)) Behaviours.Add(mb);
            if (go.activeInHierarchy && !b.Awoken)
            {
                b.Awoken = true;
                if (b is MonoBehaviour m) Send(m, "Awake", null);
            }
            bool want = go.activeInHierarchy && b.enabled && !b._destroyed;
            if (want && !b.EnabledState)
            {
                b.EnabledState = true;
                if (b is MonoBehaviour m) Send(m, "OnEnable", null);
            }
            else if (!want && b.EnabledState)
            {
                b.EnabledState = false;
                if (b is MonoBehaviour m) Send(m, "OnDisable", null);
            }
            if (!go.activeInHierarchy && b is MonoBehaviour owner) StopCoroutines(owner);
        }

        internal static void Teardown(Behaviour b, bool wasActive)
        {
            if (b._destroyed) return;
            if (b.EnabledState)
            {
                b.EnabledState = false;
                if (b is MonoBehaviour m) Send(m, "OnDisable", null);
            }
            if (b is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvoke(mb, null);
                if (b.Awoken) Send(mb, "OnDestroy", null);
                Behaviours.Remove(mb);
            }
        }

        /// <summary>Sends a message to every live behaviour, as Unity does for application events.</summary>
        internal static void Broadcast(string message, object arg)
        {
            foreach (var mb in Behaviours.ToList())
                if (!mb._destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, arg);
        }

        private static void SendToStarted(string message)
        {
            foreach (var mb in Behaviours.ToList())
                if (mb.Started && mb.EnabledState && !mb._destroyed) Send(mb, message, null);
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            if (Messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            Messages[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message method by name; an exception it throws is logged, as in Unity.</summary>
        internal static object Send(MonoBehaviour target, string name, object arg)
        {
            var method = FindMessage(target.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in Coroutines.Where(c => c.Owner == owner && c.Root == routine).ToList()) co.Stop();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in Coroutines.Where(c => c.Owner == owner).ToList()) co.Stop();
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToList())
            {
                if (co.Done) { Coroutines.Remove(co); continue; }
                if (co.Ready(endOfFrame)) Advance(co);
                if (co.Done) Coroutines.Remove(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    co.Stop();
                    Debug.LogException(e);
                    return;
                }
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) co.Stop();
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.Stack.Push(nested); continue; }
                co.WaitFor(top.Current, _inEndOfFrame);
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            Invocations.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + Math.Max(time, 0f), Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invocations.RemoveAll(i => i.Owner == owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return Invocations.Any(i => i.Owner == owner && (method == null || i.Method == method));
        }
    }
}
