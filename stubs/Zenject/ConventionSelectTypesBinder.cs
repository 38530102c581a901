// Stand-in for Zenject's convention binding selector, Bind(x => x.AllTypes().DerivingFrom<T>()): picks the
// concrete classes of the loaded assemblies that pass every filter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    public class ConventionSelectTypesBinder
    {
        private readonly List<Type> _bases = new List<Type>();

        /// <summary>
        /// AllTypes adds nothing here, and Select always keeps only non-abstract classes; Zenject's
        /// AllTypes applies no such filter, so there it can pick interfaces and abstract types too.
        /// </summary>
        public ConventionSelectTypesBinder AllTypes() { return this; }

        public ConventionSelectTypesBinder DerivingFrom<T>() { return DerivingFrom(typeof(T)); }

        public ConventionSelectTypesBinder DerivingFrom(Type parentType) { _bases.Add(parentType); return this; }

        internal List<Type> Select()
        {
            var result = new List<Type>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !_bases.All(b => Sees(asm, b.Assembly))) continue;
                foreach (var t in TypesOf(asm))
                    if (t != null && t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && _bases.All(b => b != t && b.IsAssignableFrom(t)))
                        result.Add(t);
            }
            return result;
        }

        private static bool Sees(Assembly asm, Assembly target)
        {
            return asm == target || asm.GetReferencedAssemblies().Any(n => n.FullName == target.FullName);
        }

        private static IEnumerable<Type> TypesOf(Assembly asm)
        {
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types; }
        }
    }
}
