// Part of the Zenject stand-in (see Binding): where a binding's object comes from.
namespace Zenject
{
    internal enum BindSource { New, Instance, Method, Resolve, NewComponentOnNewGameObject, ComponentInHierarchy, PrefabResource }
}
