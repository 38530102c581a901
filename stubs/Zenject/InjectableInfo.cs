// Part of the Zenject stand-in (see InjectTypeInfo): one injected member or parameter.
using System;

namespace Zenject
{
    internal sealed class InjectableInfo
    {
        public Type Type;
        public object Id;
        public bool Optional, Local, HasDefault;
        public object Default;
        public string Name;
        public Action<object, object> Setter;
    }
}
