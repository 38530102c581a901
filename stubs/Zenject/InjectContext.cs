// Stand-in for Zenject's InjectContext: one request to the container, what is asked for (MemberType, Identifier,
// Optional) and for whom (ObjectType, ObjectInstance, MemberName). FromMethod callbacks and When conditions get it.
using System;

namespace Zenject
{
    public class InjectContext
    {
        public InjectContext() { }

        public InjectContext(DiContainer container, Type memberType) : this(container, memberType, null, false) { }

        public InjectContext(DiContainer container, Type memberType, object identifier) : this(container, memberType, identifier, false) { }

        public InjectContext(DiContainer container, Type memberType, object identifier, bool optional)
        {
            Container = container;
            MemberType = memberType;
            Identifier = identifier;
            Optional = optional;
        }

        public DiContainer Container { get; set; }
        public Type MemberType { get; set; }
        public object Identifier { get; set; }
        public bool Optional { get; set; }
        public Type ObjectType { get; set; }
        public object ObjectInstance { get; set; }
        public string MemberName { get; set; }
        internal bool Local { get; set; }

        internal InjectContext For(Type memberType)
        {
            var copy = (InjectContext)MemberwiseClone();
            copy.MemberType = memberType;
            return copy;
        }
    }
}
