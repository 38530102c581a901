// Stand-in for UnityEngine.UI.Toggle: setting isOn to a new value invokes onValueChanged, as a tap does. An
// enabled toggle is one of its group's.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;
        private ToggleGroup _group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return _group; }
            set { _group?.Unregister(this); _group = value; _group?.Register(this); }
        }

        private void OnEnable() { _group?.Register(this); }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                if (!value && _group != null && !_group.allowSwitchOff && _group.IsOnlyOn(this)) return;
                _isOn = value;
                if (value) _group?.NotifyOn(this);
                onValueChanged.Invoke(value);
            }
        }

    }
}
