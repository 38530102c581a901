// Stand-in for Zenject's ZenjectBinding: a component on a scene object that binds the listed components of that
// scene into the scene's container (by their own type, their interfaces, or both; optionally with an id).
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        public enum BindTypes { Self, AllInterfaces, AllInterfacesAndSelf, BaseType }

        [SerializeField] private Component[] _components = new Component[0];
        [SerializeField] private string _identifier = "";
        [SerializeField] private BindTypes _bindType = BindTypes.Self;

        public Component[] Components { get { return _components; } set { _components = value; } }
        public string Identifier { get { return _identifier; } set { _identifier = value; } }
        public BindTypes BindType { get { return _bindType; } set { _bindType = value; } }

        internal void Bind(DiContainer container)
        {
            foreach (var component in _components.Where(c => c != null))
            {
                var type = component.GetType();
                var contracts = _bindType == BindTypes.Self ? new[] { type }
                    : _bindType == BindTypes.BaseType ? new[] { type.BaseType }
                    : _bindType == BindTypes.AllInterfaces ? type.GetInterfaces()
                    : new[] { type }.Concat(type.GetInterfaces()).ToArray();
                var binding = container.Bind(contracts).FromInstance(component);
                if (!string.IsNullOrEmpty(_identifier)) binding.WithId(_identifier);
            }
        }
    }
}
