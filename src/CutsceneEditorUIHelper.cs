/*
 * Finds the position of an option's text in a Unity UI Dropdown, for selecting a saved value in
 * cutscene editor controls.
 */
using UnityEngine;
using UnityEngine.UI;
using Calnero.AssetBundles.ConditionalLoader;
using Zenject;

public class CutsceneEditorUIHelper
{
    public static int GetDropdownIndex(Dropdown dropdown, string value)
    {
        int index = 0;

        foreach (var option in dropdown.options)
        {
            if (option.text == value)
                break;

            ++index;
        }

        // If no option text matches, the loop runs to the end and this returns options.Count,
        // which is one past the last valid index.
        return index;
    }
}
