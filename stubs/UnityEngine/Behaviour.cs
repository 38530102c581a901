// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool Awoken, EnabledState, Started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null) Engine.RefreshBehaviour(this);
            }
        }

        public bool isActiveAndEnabled { get { return EnabledState; } }
    }
}
