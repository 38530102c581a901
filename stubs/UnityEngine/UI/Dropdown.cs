// Stand-in for UnityEngine.UI.Dropdown: a list of options and the chosen index; setting value invokes onValueChanged.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Setting value here only clamps, stores and invokes onValueChanged; Unity's Dropdown also
    /// refreshes its shown caption.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        private int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return _value; }
            set
            {
                var v = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

    }
}
