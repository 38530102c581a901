using System;
using System.Linq;
using com.calnero.managers.cheatManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cheat's argument on the cheat panel, by its kind: a toggle, a field (int, float, string), a
/// dropdown, a button or an info text. Edits go back through CheatArgumentHelper.
/// </summary>
public class CheatArgumentView : MonoBehaviour, IArgumentView
{
    private BaseCheat _cheat;

    private object Value
    {
        get { return CheatArgumentHelper.GetArguments(_cheat)[name]; }
        set { CheatArgumentHelper.GetArguments(_cheat)[name] = value; }
    }

    public void Show(BaseCheat cheat)
    {
        _cheat = cheat;
        var value = Value;
        if (value is bool)
            gameObject.AddComponent<Toggle>().onValueChanged.AddListener(on => Value = on);
        else if (value is CheatArgumentHelper.Dropdown d)
            gameObject.AddComponent<Dropdown>().onValueChanged.AddListener(i => d.Selected = i);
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
        else if (value is CheatArgumentHelper.Dropdown d)
        {
            GetComponent<Dropdown>().options = d.Options.Select(o => new Dropdown.OptionData(o)).ToList();
            GetComponent<Dropdown>().value = d.Selected;
        }
        else if (value is CheatArgumentHelper.Info info)
            GetComponent<Text>().text = info.Text;
        else if (!(value is Action))
            GetComponent<InputField>().text = Convert.ToString(value);
    }

    /// <summary>Keeps a field's text as its argument's kind; a text that is not yet a number, or too long a one, is not kept.</summary>
    private void Edit(string text)
    {
        try
        {
            Value = Value == null ? text : Convert.ChangeType(text, Value.GetType());
        }
        catch (Exception e) when (e is FormatException || e is OverflowException)
        {
        }
    }
}
