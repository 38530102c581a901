using UnityEngine;
using Zenject;

/// <summary>
/// Adds a new T to the given GameObject and injects it.
/// </summary>
public class ComponentFactory<T> : IFactory<GameObject, T> where T : Component
{
    [Inject] private DiContainer _container;

    public T Create(GameObject gameObject)
    {
        return _container.InstantiateComponent<T>(gameObject);
    }
}
