// Stand-in for UnityEngine.UI.Slider: a value clamped to its range; setting it invokes onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>
        /// Unlike Unity's Slider, changing minValue or maxValue here does not clamp the current
        /// value again.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public RectTransform fillRect { get; set; }

        public float value
        {
            get { return _value; }
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

    }
}
