// Stand-in for Zenject's [InjectLocal]: like [Inject], but resolved only in the container doing the injection,
// never in its parents.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectLocalAttribute : InjectAttributeBase
    {
        public InjectLocalAttribute() { Local = true; }
    }
}
