// Stand-in for Zenject's binding record: what one Bind statement says, its contracts, concrete types, source, scope, id,
// condition, arguments and laziness. The fluent binders fill it in and the DiContainer reads it.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal sealed class Binding
    {
        public DiContainer Owner;
        public readonly List<Type> Contracts = new List<Type>();
        public List<Type> Concretes;                 // null: each contract is built as itself
        public object Id;
        public Func<InjectContext, bool> Condition;
        public BindSource Source;
        public BindScope Scope;
        public object Instance;
        public Func<InjectContext, object> Method;
        public object Key;                           // what else tells two AsSingle providers of one type apart
        public string Path;
        public object ResolveId;
        public object[] Args;
        public bool NonLazy, CopyIntoSubContainers;
        public bool IsFactory;
        public Type FactoryConcrete, CustomFactory;

        public IEnumerable<Type> ConcretesFor(Type contract)
        {
            if (Source == BindSource.Instance || Source == BindSource.Method || Concretes == null) return new[] { contract };
            return Concretes;
        }

        public Binding CopyFor(DiContainer owner)
        {
            var copy = (Binding)MemberwiseClone();
            copy.Owner = owner;
            return copy;
        }
    }
}
