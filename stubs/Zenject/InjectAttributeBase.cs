// Stand-in for Zenject's InjectAttributeBase: what the inject attributes share, an Id, Optional, and whether only
// the container doing the injection is asked (InjectLocal).
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public abstract class InjectAttributeBase : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; }
        internal bool Local { get; set; }
    }
}
