using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// One argument of a cheat on the cheat panel, named as it, shown by its kind: a toggle (bool),
    /// a field (int, float, string), a dropdown, a button or a text (info line). Edits are written
    /// back through CheatArgumentHelper.
    /// </summary>
    public class CheatArgumentView : MonoBehaviour, IArgumentView
    {
        private BaseCheat _cheat;

        private object Value
        {
            get { return CheatArgumentHelper.GetArguments(_cheat)[name]; }
        }

        public void Show(BaseCheat cheat)
        {
            _cheat = cheat;
            var value = Value;
            if (value is bool)
                gameObject.AddComponent<Toggle>().onValueChanged.AddListener(on => CheatArgumentHelper.SetBoolArgument(cheat, name, on));
            else if (value is CheatArgumentHelper.Dropdown dropdown)
                gameObject.AddComponent<Dropdown>().onValueChanged.AddListener(i => CheatArgumentHelper.SetDropdownArgument(cheat, name, dropdown.Options, i));
            else if (value is Action onClick)
                gameObject.AddComponent<Button>().onClick.AddListener(() => onClick());
            else if (value is CheatArgumentHelper.Info)
                gameObject.AddComponent<Text>();
            else
                gameObject.AddComponent<InputField>().onValueChanged.AddListener(Edit);
            RefreshView();
        }

        public void RefreshView()
        {
            var value = Value;
            if (value is bool on)
                GetComponent<Toggle>().isOn = on;
            else if (value is CheatArgumentHelper.Dropdown dropdown)
            {
                GetComponent<Dropdown>().options = dropdown.Options.Select(o => new Dropdown.OptionData(o)).ToList();
                GetComponent<Dropdown>().value = dropdown.Selected;
            }
            else if (value is CheatArgumentHelper.Info info)
                GetComponent<Text>().text = info.Text;
            else if (!(value is Action))
                GetComponent<InputField>().text = Convert.ToString(value);
        }

        private void Edit(string text)
        {
            int i;
            float f;
            if (Value is int && int.TryParse(text, out i))
                CheatArgumentHelper.SetIntArgument(_cheat, name, i);
            else if (Value is float && float.TryParse(text, out f))
                CheatArgumentHelper.SetFloatArgument(_cheat, name, f);
            else if (!(Value is int || Value is float))
                CheatArgumentHelper.SetStringArgument(_cheat, name, text);
        }
    }
}
