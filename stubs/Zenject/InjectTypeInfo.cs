// Stand-in for Zenject's type analysis: what the container injects on a type, read once by reflection. The constructor is
// the one marked [Inject], else the single public one, else the one with fewest parameters; then the [Inject]
// fields and properties, then the [Inject] methods, of the type and its base classes, base classes first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenject
{
    internal sealed class InjectTypeInfo
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Reflection facts only, never game objects, so it may outlive Engine.Reset.
        private static readonly Dictionary<Type, InjectTypeInfo> Cache = new Dictionary<Type, InjectTypeInfo>();

        public ConstructorInfo Constructor;
        public InjectableInfo[] ConstructorParams = new InjectableInfo[0];
        public readonly List<InjectableInfo> Members = new List<InjectableInfo>();
        public readonly List<(MethodInfo Method, InjectableInfo[] Params)> Methods = new List<(MethodInfo, InjectableInfo[])>();

        public static InjectTypeInfo Get(Type type)
        {
            if (Cache.TryGetValue(type, out var info)) return info;
            info = new InjectTypeInfo();
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var publics = ctors.Where(c => c.IsPublic).ToArray();
            info.Constructor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttributeBase), false))
                ?? (publics.Length == 1 ? publics[0] : (publics.Length > 0 ? publics : ctors).OrderBy(c => c.GetParameters().Length).FirstOrDefault());
            if (info.Constructor != null) info.ConstructorParams = Params(info.Constructor);

            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(Declared))
                {
                    var a = f.GetCustomAttribute<InjectAttributeBase>();
                    if (a != null) info.Members.Add(Member(a, f.FieldType, f.Name, f.SetValue));
                }
                foreach (var p in t.GetProperties(Declared))
                {
                    var a = p.GetCustomAttribute<InjectAttributeBase>();
                    if (a == null) continue;
                    Action<object, object> set = p.SetValue;
                    if (p.SetMethod == null)
                    {
                        var backing = t.GetField("<" + p.Name + ">k__BackingField", Declared);
                        if (backing == null) throw new ZenjectException("Cannot inject property '" + p.Name + "' of '" + type + "': it has no setter");
                        set = backing.SetValue;
                    }
                    info.Members.Add(Member(a, p.PropertyType, p.Name, set));
                }
            }
            var seen = new HashSet<MethodInfo>();
            foreach (var t in chain)
                foreach (var m in t.GetMethods(Declared))
                    if (m.IsDefined(typeof(InjectAttributeBase), false) && seen.Add(m.GetBaseDefinition()))
                        info.Methods.Add((m, Params(m)));
            Cache[type] = info;
            return info;
        }

        private static InjectableInfo Member(InjectAttributeBase a, Type type, string name, Action<object, object> setter)
        {
            return new InjectableInfo { Type = type, Id = a.Id, Optional = a.Optional, Local = a.Local, Name = name, Setter = setter };
        }

        private static InjectableInfo[] Params(MethodBase method)
        {
            return method.GetParameters().Select(p =>
            {
                var a = p.GetCustomAttribute<InjectAttributeBase>();
                return new InjectableInfo
                {
                    Type = p.ParameterType, Id = a?.Id, Local = a?.Local ?? false, Name = p.Name,
                    Optional = (a?.Optional ?? false) || p.HasDefaultValue,
                    HasDefault = p.HasDefaultValue, Default = p.HasDefaultValue ? p.DefaultValue : null
                };
            }).ToArray();
        }
    }
}
