// Stand-in for NaughtyAttributes.ShowNativePropertyAttribute: an inspector hint, kept as a value.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ShowNativePropertyAttribute : Attribute
    {
    }
}
