// Stand-in for NaughtyAttributes.ReadOnlyAttribute: an inspector hint, kept as a value.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
