// Stand-in for Zenject's [InjectOptional]: like [Inject], but left alone when nothing is bound.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        public InjectOptionalAttribute() { Optional = true; }
    }
}
