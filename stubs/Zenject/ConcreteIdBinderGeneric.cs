// Stand-in for Zenject's fluent binder that Bind, BindInterfacesTo, BindInterfacesAndSelfTo and BindInstance return:
// each call sets one part of the binding (concrete type, source, scope, id, arguments, condition, laziness).
using System;
using System.Linq;

namespace Zenject
{
    /// <summary>
    /// Every call returns this same binder, so the parts can be set in any order and set again,
    /// with the last call winning; Zenject's binders return narrower types at each step, which
    /// fixes the order of the calls.
    /// </summary>
    public class ConcreteIdBinderGeneric<TContract>
    {
        private readonly Binding _binding;

        internal ConcreteIdBinderGeneric(Binding binding) { _binding = binding; }

        public ConcreteIdBinderGeneric<TContract> WithId(object identifier) { _binding.Id = identifier; return this; }

        public ConcreteIdBinderGeneric<TContract> To<TConcrete>() where TConcrete : TContract { return To(typeof(TConcrete)); }

        public ConcreteIdBinderGeneric<TContract> To(params Type[] concreteTypes)
        {
            foreach (var concrete in concreteTypes)
                foreach (var contract in _binding.Contracts.Where(c => !c.IsAssignableFrom(concrete)))
                    throw new ZenjectException("Invalid type in To: '" + DiContainer.Name(concrete) + "' does not derive from '" + DiContainer.Name(contract) + "'.");
            _binding.Concretes = concreteTypes.ToList();
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromNew() { return From(BindSource.New); }

        public ConcreteIdBinderGeneric<TContract> FromInstance(TContract instance)
        {
            foreach (var contract in _binding.Contracts.Where(c => instance != null && !c.IsInstanceOfType(instance)))
                throw new ZenjectException("Invalid instance for '" + DiContainer.Name(contract) + "': a '" + DiContainer.Name(instance.GetType()) + "'.");
            _binding.Instance = instance;
            _binding.Owner.QueueForInject(instance);
            return From(BindSource.Instance);
        }

        /// <summary>Calls the method to get the object; what it returns is not injected.</summary>
        public ConcreteIdBinderGeneric<TContract> FromMethod(Func<InjectContext, TContract> method)
        {
            _binding.Method = ctx => method(ctx);
            _binding.Key = method;
            return From(BindSource.Method);
        }

        /// <summary>Asks the container again for the To type (or the contract), optionally with an id.</summary>
        public ConcreteIdBinderGeneric<TContract> FromResolve() { return FromResolve(null); }

        public ConcreteIdBinderGeneric<TContract> FromResolve(object subIdentifier) { _binding.ResolveId = subIdentifier; return From(BindSource.Resolve); }

        public ConcreteIdBinderGeneric<TContract> FromNewComponentOnNewGameObject() { return From(BindSource.NewComponentOnNewGameObject); }

        public ConcreteIdBinderGeneric<TContract> FromComponentInHierarchy() { return From(BindSource.ComponentInHierarchy); }

        public ConcreteIdBinderGeneric<TContract> FromComponentInNewPrefabResource(string resourcePath)
        {
            _binding.Path = resourcePath;
            _binding.Key = resourcePath;
            return From(BindSource.PrefabResource);
        }

        public ConcreteIdBinderGeneric<TContract> AsSingle() { _binding.Scope = BindScope.Single; return this; }

        public ConcreteIdBinderGeneric<TContract> AsCached() { _binding.Scope = BindScope.Cached; return this; }

        public ConcreteIdBinderGeneric<TContract> AsTransient() { _binding.Scope = BindScope.Transient; return this; }

        public ConcreteIdBinderGeneric<TContract> WithArguments(params object[] args) { _binding.Args = args; return this; }

        public ConcreteIdBinderGeneric<TContract> WhenInjectedInto<T>() { return WhenInjectedInto(typeof(T)); }

        public ConcreteIdBinderGeneric<TContract> WhenInjectedInto(params Type[] targets)
        {
            return When(ctx => ctx.ObjectType != null && targets.Any(t => t.IsAssignableFrom(ctx.ObjectType)));
        }

        public ConcreteIdBinderGeneric<TContract> When(Func<InjectContext, bool> condition) { _binding.Condition = condition; return this; }

        public ConcreteIdBinderGeneric<TContract> NonLazy() { _binding.NonLazy = true; return this; }

        public ConcreteIdBinderGeneric<TContract> Lazy() { _binding.NonLazy = false; return this; }

        /// <summary>Each sub-container made afterwards gets its own copy of this binding.</summary>
        public ConcreteIdBinderGeneric<TContract> CopyIntoAllSubContainers() { _binding.CopyIntoSubContainers = true; return this; }

        private ConcreteIdBinderGeneric<TContract> From(BindSource source) { _binding.Source = source; return this; }
    }
}
