// Stand-in for NaughtyAttributes.ReorderableListAttribute: an inspector hint, kept as a value.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableListAttribute : Attribute
    {
    }
}
