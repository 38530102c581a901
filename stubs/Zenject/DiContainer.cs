// Stand-in for Zenject's DiContainer: keeps bindings and builds objects from them. A request is answered by the
// nearest container with a matching binding (same contract and id, condition met; among several, the one with a
// condition wins), a List<T> gathers every match up the chain, and objects get constructor, field, property and
// method injection, with extra arguments matched by type first. Components are injected before their Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, List<Binding>> _byContract = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<object, object> _instances = new Dictionary<object, object>();
        private readonly HashSet<object> _building = new HashSet<object>();
        private readonly List<object> _injectQueue = new List<object>();
        internal readonly Dictionary<Type, SignalDeclaration> Signals = new Dictionary<Type, SignalDeclaration>();
        internal readonly DiContainer Parent;
        internal Context Context;

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parent)
        {
            Parent = parent;
            if (parent == null) return;
            Context = parent.Context;
            foreach (var b in parent._bindings.Where(b => b.CopyIntoSubContainers)) Add(b.CopyFor(this));
        }

        // ---- Binding

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>() { return new ConcreteIdBinderGeneric<TContract>(NewBinding(typeof(TContract))); }

        public ConcreteIdBinderGeneric<object> Bind(params Type[] contractTypes) { return new ConcreteIdBinderGeneric<object>(NewBinding(contractTypes)); }

        public ConcreteIdBinderGeneric<object> Bind(Action<ConventionSelectTypesBinder> generator)
        {
            var selector = new ConventionSelectTypesBinder();
            generator(selector);
            return Bind(selector.Select().ToArray());
        }

        public ConcreteIdBinderGeneric<T> BindInterfacesTo<T>() { return BindTo<T>(typeof(T).GetInterfaces()); }

        public ConcreteIdBinderGeneric<T> BindInterfacesAndSelfTo<T>() { return BindTo<T>(new[] { typeof(T) }.Concat(typeof(T).GetInterfaces()).ToArray()); }

        public ConcreteIdBinderGeneric<TContract> BindInstance<TContract>(TContract instance) { return Bind<TContract>().FromInstance(instance); }

        public FactoryToChoiceBinder<TValue> BindFactory<TValue, TFactory>() where TFactory : PlaceholderFactory<TValue>
        { return BindFactory<TValue>(typeof(TFactory)); }

        public FactoryToChoiceBinder<TValue> BindFactory<TParam1, TValue, TFactory>() where TFactory : PlaceholderFactory<TParam1, TValue>
        { return BindFactory<TValue>(typeof(TFactory)); }

        public FactoryToChoiceBinder<TValue> BindFactory<TParam1, TParam2, TValue, TFactory>() where TFactory : PlaceholderFactory<TParam1, TParam2, TValue>
        { return BindFactory<TValue>(typeof(TFactory)); }

        public FactoryToChoiceBinder<TValue> BindFactory<TParam1, TParam2, TParam3, TValue, TFactory>() where TFactory : PlaceholderFactory<TParam1, TParam2, TParam3, TValue>
        { return BindFactory<TValue>(typeof(TFactory)); }

        private FactoryToChoiceBinder<TValue> BindFactory<TValue>(Type factoryType)
        {
            var b = NewBinding(factoryType);
            b.Scope = BindScope.Cached;
            b.IsFactory = true;
            b.FactoryConcrete = typeof(TValue);
            return new FactoryToChoiceBinder<TValue>(b);
        }

        private ConcreteIdBinderGeneric<T> BindTo<T>(Type[] contracts)
        {
            var b = NewBinding(contracts);
            b.Concretes = new List<Type> { typeof(T) };
            return new ConcreteIdBinderGeneric<T>(b);
        }

        private Binding NewBinding(params Type[] contracts)
        {
            var b = new Binding { Owner = this };
            b.Contracts.AddRange(contracts.Distinct());
            Add(b);
            return b;
        }

        private void Add(Binding b)
        {
            _bindings.Add(b);
            foreach (var c in b.Contracts)
            {
                if (!_byContract.TryGetValue(c, out var list)) _byContract[c] = list = new List<Binding>();
                list.Add(b);
            }
        }

        public bool HasBinding<TContract>() { return HasBinding(typeof(TContract)); }

        public bool HasBinding(Type contractType)
        {
            var ctx = new InjectContext(this, contractType, null, true);
            for (var c = this; c != null; c = c.Parent) if (c.Matches(ctx).Count > 0) return true;
            return false;
        }

        // ---- Resolving

        public TContract Resolve<TContract>() { return (TContract)Resolve(typeof(TContract)); }

        public object Resolve(Type contractType) { return Resolve(new InjectContext(this, contractType)); }

        public TContract ResolveId<TContract>(object identifier) { return (TContract)ResolveId(typeof(TContract), identifier); }

        public object ResolveId(Type contractType, object identifier) { return Resolve(new InjectContext(this, contractType, identifier)); }

        public TContract TryResolve<TContract>() where TContract : class { return (TContract)TryResolve(typeof(TContract)); }

        public object TryResolve(Type contractType) { return Resolve(new InjectContext(this, contractType, null, true)); }

        public TContract TryResolveId<TContract>(object identifier) where TContract : class
        { return (TContract)Resolve(new InjectContext(this, typeof(TContract), identifier, true)); }

        public List<TContract> ResolveAll<TContract>() { return (List<TContract>)Resolve(typeof(List<TContract>)); }

        /// <summary>Resolves the request; null when an optional one finds nothing.</summary>
        public object Resolve(InjectContext context)
        {
            if (context.Container == null) context.Container = this;
            TryGet(context, out var value);
            return value;
        }

        // False when nothing matches an optional request; throws when nothing matches a required one.
        private bool TryGet(InjectContext ctx, out object value)
        {
            var type = ctx.MemberType;
            var found = Find(ctx);
            if (found != null)
            {
                value = found.Value.B.Owner.Provide(found.Value.B, found.Value.Concrete, ctx);
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                var inner = ctx.For(type.GetGenericArguments()[0]);
                for (var c = this; c != null; c = ctx.Local ? null : c.Parent)
                    foreach (var (b, concrete) in c.Matches(inner)) list.Add(b.Owner.Provide(b, concrete, inner));
                value = list;
                return true;
            }
            value = null;
            if (type == typeof(DiContainer) && ctx.Identifier == null) { value = this; return true; }
            if (ctx.Optional) return false;
            throw new ZenjectException("Unable to resolve '" + Name(type) + "'" + (ctx.Identifier != null ? " with ID '" + ctx.Identifier + "'" : "") + Where(ctx) + ".");
        }

        private (Binding B, Type Concrete)? Find(InjectContext ctx)
        {
            for (var c = this; c != null; c = ctx.Local ? null : c.Parent)
            {
                var matches = c.Matches(ctx);
                if (matches.Count == 1) return matches[0];
                if (matches.Count == 0) continue;
                var conditional = matches.Where(m => m.B.Condition != null).ToList();
                if (conditional.Count == 1) return conditional[0];
                var keys = matches.Select(m => SingleKey(m.B, m.Concrete)).Distinct().ToList();
                if (conditional.Count == 0 && keys.Count == 1 && keys[0] != null) return matches[0];
                throw new ZenjectException("Found multiple matches when only one was expected for '" + Name(ctx.MemberType) + "'" + Where(ctx) + ".");
            }
            return null;
        }

        private List<(Binding B, Type Concrete)> Matches(InjectContext ctx)
        {
            var result = new List<(Binding, Type)>();
            if (!_byContract.TryGetValue(ctx.MemberType, out var list)) return result;
            foreach (var b in list)
                if (Equals(b.Id, ctx.Identifier) && (b.Condition == null || b.Condition(ctx)))
                    foreach (var c in b.ConcretesFor(ctx.MemberType)) result.Add((b, c));
            return result;
        }

        // Gives the object a binding stands for, keeping AsSingle ones per container (one per concrete type and
        // source, across bindings and contracts) and AsCached ones per binding. The object is kept before its
        // members are injected, so field dependencies may go round in a circle; constructor ones may not.
        internal object Provide(Binding b, Type concrete, InjectContext ctx)
        {
            if (b.Source == BindSource.Instance)
            {
                if (_injectQueue.Remove(b.Instance)) Inject(b.Instance);
                return b.Instance;
            }
            if (b.Source == BindSource.Resolve)
                return Resolve(new InjectContext(this, concrete, b.ResolveId, ctx.Optional) { ObjectType = ctx.ObjectType, ObjectInstance = ctx.ObjectInstance, MemberName = ctx.MemberName });
            if (b.Scope == BindScope.Transient) return Create(b, concrete, ctx, null);
            object key = SingleKey(b, concrete) ?? (b, concrete);
            if (_instances.TryGetValue(key, out var existing)) return existing;
            if (!_building.Add(key))
                throw new ZenjectException("Circular dependency: '" + Name(concrete) + "' is needed by its own constructor chain" + Where(ctx) + ".");
            try { return Create(b, concrete, ctx, o => _instances[key] = o); }
            catch { _instances.Remove(key); throw; }
            finally { _building.Remove(key); }
        }

        // Matches with the same key are one object: AsSingle bindings of one concrete type and source.
        private static object SingleKey(Binding b, Type concrete)
        {
            return b.Scope == BindScope.Single && b.Source != BindSource.Instance && b.Source != BindSource.Resolve ? (b.Source, concrete, b.Key) : null;
        }

        private object Create(Binding b, Type concrete, InjectContext ctx, Action<object> keep)
        {
            switch (b.Source)
            {
                case BindSource.Method:
                    var made = b.Method(new InjectContext(this, ctx.MemberType, ctx.Identifier, ctx.Optional) { ObjectType = ctx.ObjectType, ObjectInstance = ctx.ObjectInstance, MemberName = ctx.MemberName });
                    keep?.Invoke(made);
                    return made;
                case BindSource.NewComponentOnNewGameObject:
                    return NewComponent(concrete, Args(b.Args), keep);
                case BindSource.ComponentInHierarchy:
                    var found = FindInHierarchy(concrete);
                    if (found == null && !ctx.Optional) throw new ZenjectException("Could not find a '" + Name(concrete) + "' in the hierarchy" + Where(ctx) + ".");
                    if (found != null) keep?.Invoke(found);
                    return found;
                case BindSource.PrefabResource:
                    var prefab = Resources.Load(b.Path, concrete) as Component;
                    if (prefab == null) throw new ZenjectException("Could not load prefab resource '" + b.Path + "' with a '" + Name(concrete) + "'" + Where(ctx) + ".");
                    object component = null;
                    ClonePrefab(prefab.gameObject, null, clone => component = clone.GetComponentInChildren(concrete, true), Args(b.Args), keep);
                    return component;
                default:
                    Action<object> early = keep;
                    if (b.IsFactory) early = o => { ((PlaceholderFactoryBase)o).Setup(this, b.FactoryConcrete, b.CustomFactory); keep?.Invoke(o); };
                    return Construct(concrete, Args(b.Args), early);
            }
        }

        // ---- Building and injecting

        public T Instantiate<T>() { return (T)Instantiate(typeof(T), null); }

        public T Instantiate<T>(IEnumerable<object> extraArgs) { return (T)Instantiate(typeof(T), extraArgs); }

        public object Instantiate(Type concreteType) { return Instantiate(concreteType, null); }

        public object Instantiate(Type concreteType, IEnumerable<object> extraArgs) { return Construct(concreteType, Args(extraArgs), null); }

        public void Inject(object injectable) { Inject(injectable, null); }

        public void Inject(object injectable, IEnumerable<object> extraArgs) { InjectMembers(injectable, Args(extraArgs)); }

        /// <summary>Injects every MonoBehaviour on the object and its children, inactive ones too.</summary>
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var mb in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
        }

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component { return (T)InstantiateComponent(typeof(T), gameObject, null); }

        public T InstantiateComponent<T>(GameObject gameObject, IEnumerable<object> extraArgs) where T : Component
        { return (T)InstantiateComponent(typeof(T), gameObject, extraArgs); }

        /// <summary>Adds the component to an existing object and injects it before its Awake.</summary>
        public Component InstantiateComponent(Type componentType, GameObject gameObject, IEnumerable<object> extraArgs)
        {
            Component c;
            Engine.Suspend();
            try
            {
                c = gameObject.AddComponent(componentType);
                InjectMembers(c, Args(extraArgs));
            }
            finally { Engine.Resume(); }
            Engine.RefreshActivation(gameObject);
            return c;
        }

        public T InstantiateComponentOnNewGameObject<T>() where T : Component { return (T)NewComponent(typeof(T), Args(null), null); }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab) { return InstantiatePrefab(prefab, null); }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parentTransform)
        { return ClonePrefab(prefab, parentTransform, null, Args(null), null); }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab) { return InstantiatePrefabForComponent<T>(prefab, null, null); }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parentTransform)
        { return InstantiatePrefabForComponent<T>(prefab, parentTransform, null); }

        /// <summary>Clones the prefab and injects it; the extra arguments go to the T component. A blank prefab
        /// that lacks T gets a blank one, as the engine stand-in does for prefabs that are not written.</summary>
        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parentTransform, IEnumerable<object> extraArgs)
        {
            object result = null;
            ClonePrefab(prefab, parentTransform, clone =>
            {
                result = clone.GetComponentInChildren<T>(true);
                if (result == null && typeof(Component).IsAssignableFrom(typeof(T))) result = Engine.AddBlank(clone, typeof(T));
                if (result == null) throw new ZenjectException("Prefab '" + prefab.name + "' has no '" + Name(typeof(T)) + "'.");
                return result;
            }, Args(extraArgs), null);
            return (T)result;
        }

        internal object Construct(Type type, List<(Type, object)> args, Action<object> early)
        {
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                throw new ZenjectException("Cannot instantiate abstract type '" + Name(type) + "'.");
            // A component type gets a new object of its own here, while Zenject's Instantiate
            // rejects component types and points to InstantiateComponent or the prefab methods
            // instead.
            if (typeof(Component).IsAssignableFrom(type)) return NewComponent(type, args, early);
            object obj;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) obj = ScriptableObject.CreateInstance(type);
            else
            {
                var info = InjectTypeInfo.Get(type);
                if (info.Constructor == null) obj = Activator.CreateInstance(type);
                else
                {
                    var values = info.ConstructorParams.Select(p => Value(p, type, null, args)).ToArray();
                    obj = Call(() => info.Constructor.Invoke(values));
                }
            }
            if (obj is PlaceholderFactoryBase factory) factory.Setup(this, null, null);
            early?.Invoke(obj);
            InjectMembers(obj, args);
            return obj;
        }

        private void InjectMembers(object obj, List<(Type, object)> args)
        {
            var type = obj.GetType();
            var info = InjectTypeInfo.Get(type);
            foreach (var m in info.Members)
                if (TryValue(m, type, obj, args, out var v)) Call(() => { m.Setter(obj, v); return null; });
            foreach (var (method, ps) in info.Methods)
            {
                var values = ps.Select(p => Value(p, type, obj, args)).ToArray();
                Call(() => method.Invoke(obj, values));
            }
            if (args.Count > 0)
                throw new ZenjectException("Passed unnecessary parameters when injecting into '" + Name(type) + "': " + string.Join(", ", args.Select(a => Name(a.Item1))) + ".");
        }

        private bool TryValue(InjectableInfo m, Type objectType, object instance, List<(Type, object)> args, out object value)
        {
            int i = args.FindIndex(a => m.Type.IsAssignableFrom(a.Item1));
            if (i >= 0) { value = args[i].Item2; args.RemoveAt(i); return true; }
            return TryGet(new InjectContext(this, m.Type, m.Id, m.Optional) { ObjectType = objectType, ObjectInstance = instance, MemberName = m.Name, Local = m.Local }, out value);
        }

        private object Value(InjectableInfo p, Type objectType, object instance, List<(Type, object)> args)
        {
            if (TryValue(p, objectType, instance, args, out var v)) return v;
            if (p.HasDefault && p.Default != null) return p.Default;
            return p.Type.IsValueType ? Activator.CreateInstance(p.Type) : null;
        }

        // A component on a new inactive object named after its type, injected, placed for its context, then activated.
        private Component NewComponent(Type type, List<(Type, object)> args, Action<object> early)
        {
            var go = new GameObject(type.Name);
            go.SetActive(false);
            Place(go);
            var c = go.AddComponent(type);
            early?.Invoke(c);
            InjectMembers(c, args);
            go.SetActive(true);
            return c;
        }

        // The clone is made inactive, injected (target first, with the arguments), then activated as the prefab was.
        private GameObject ClonePrefab(UnityEngine.Object prefab, Transform parent, Func<GameObject, object> target, List<(Type, object)> args, Action<object> early)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null) throw new ZenjectException("Cannot instantiate a null prefab.");
            bool wasActive = source.activeSelf;
            source.SetActive(false);
            GameObject clone;
            try { clone = parent != null ? UnityEngine.Object.Instantiate(source, parent, false) : UnityEngine.Object.Instantiate(source); }
            finally { source.SetActive(wasActive); }
            if (parent == null) Place(clone);
            var main = target?.Invoke(clone);
            if (main != null) { early?.Invoke(main); InjectMembers(main, args); }
            foreach (var mb in clone.GetComponentsInChildren<MonoBehaviour>(true))
                if (!ReferenceEquals(mb, main)) Inject(mb);
            if (wasActive) clone.SetActive(true);
            return clone;
        }

        // Project context objects go under its object (so they survive scene loads); scene ones into its scene.
        private void Place(GameObject go)
        {
            if (Context == null) return;
            if (Context is ProjectContext) go.transform.SetParent(Context.transform, false);
            else if (go.scene != Context.gameObject.scene) go.MoveToScene(Context.gameObject.scene.handle);
        }

        private Component FindInHierarchy(Type type)
        {
            var roots = Engine.SceneObjects().Where(g => g.transform.parent == null);
            if (Context is SceneContext) { var scene = Context.gameObject.scene; roots = roots.Where(g => g.scene == scene); }
            foreach (var root in roots.ToList())
            {
                var c = root.GetComponentInChildren(type, true);
                if (c != null) return c;
            }
            return null;
        }

        // ---- For the contexts

        internal void QueueForInject(object instance)
        {
            if (instance == null || instance is ValueType || instance is string || instance is Delegate || instance is Type) return;
            _injectQueue.Add(instance);
        }

        /// <summary>Injects the bound instances, then builds every NonLazy binding once per concrete type.</summary>
        internal void ResolveRoots()
        {
            while (_injectQueue.Count > 0)
            {
                var o = _injectQueue[0];
                _injectQueue.RemoveAt(0);
                Inject(o);
            }
            foreach (var b in _bindings.ToList())
            {
                if (!b.NonLazy) continue;
                var made = new HashSet<Type>();
                foreach (var contract in b.Contracts)
                    foreach (var concrete in b.ConcretesFor(contract))
                        if (made.Add(concrete)) Provide(b, concrete, new InjectContext(this, contract, b.Id));
            }
        }

        /// <summary>The objects bound in this container (not its parents) with contract T and no id, in binding order.</summary>
        internal List<T> ResolveLocal<T>(Type objectType)
        {
            var ctx = new InjectContext(this, typeof(T)) { ObjectType = objectType };
            var result = new List<T>();
            foreach (var (b, concrete) in Matches(ctx))
                if (Provide(b, concrete, ctx) is T t && !result.Any(x => ReferenceEquals(x, t))) result.Add(t);
            return result;
        }

        internal List<SignalBus> CreatedSignalBuses() { return _instances.Values.OfType<SignalBus>().Distinct().ToList(); }

        internal static List<(Type, object)> Args(IEnumerable<object> values)
        {
            var list = new List<(Type, object)>();
            if (values == null) return list;
            foreach (var v in values)
            {
                if (v == null) throw new ZenjectException("Cannot pass null as an extra argument, as its type can't be told.");
                list.Add((v.GetType(), v));
            }
            return list;
        }

        private static object Call(Func<object> action)
        {
            try { return action(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static string Where(InjectContext ctx)
        {
            if (ctx.ObjectType == null) return "";
            return " while building object with type '" + Name(ctx.ObjectType) + "'" + (ctx.MemberName != null ? " (member '" + ctx.MemberName + "')" : "");
        }

        internal static string Name(Type t)
        {
            if (t == null) return "?";
            if (!t.IsGenericType) return (t.FullName ?? t.Name).Replace('+', '.');
            return t.Name.Split('`')[0] + "<" + string.Join(", ", t.GetGenericArguments().Select(Name)) + ">";
        }
    }
}
