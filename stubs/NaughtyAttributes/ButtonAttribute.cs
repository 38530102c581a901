// Stand-in for NaughtyAttributes.ButtonAttribute: an inspector hint, kept as a value.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public string Text { get; private set; }
        public ButtonAttribute(string text = null) { Text = text; }
    }
}
