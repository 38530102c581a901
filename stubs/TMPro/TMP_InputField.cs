// Stand-in for TMPro.TMP_InputField (TextMesh Pro input): setting text invokes onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        private string _text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return _text; }
            // Unlike the real field, no character limit truncates the text.
            set { var v = value ?? ""; if (v == _text) return; _text = v; onValueChanged.Invoke(v); }
        }
    }
}
