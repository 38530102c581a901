// Stand-in for Zenject's ZenjectBinding: a component on a scene object that binds the listed components of that
// scene into the scene's container by their own type, optionally with an id.
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class ZenjectBinding : MonoBehaviour
    {
        [SerializeField] private Component[] _components = new Component[0];
        [SerializeField] private string _identifier = "";

        public Component[] Components { get { return _components; } set { _components = value; } }
        public string Identifier { get { return _identifier; } set { _identifier = value; } }

        internal void Bind(DiContainer container)
        {
            foreach (var component in _components.Where(c => c != null))
            {
                var binding = container.Bind(component.GetType()).FromInstance(component);
                if (!string.IsNullOrEmpty(_identifier)) binding.WithId(_identifier);
            }
        }
    }
}
