// Part of the Zenject stand-in (see Binding): how long a binding's object is shared.
namespace Zenject
{
    internal enum BindScope { Transient, Cached, Single }
}
