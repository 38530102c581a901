/*
 * Forwards the given string as a localization key to the inspector-assigned label.
 */
using com.calnero.localization.ui;

using UnityEngine;

public class CookbookTipItem : MonoBehaviour
{
    [SerializeField] LocalizedLabelUI Label;
    public void SetKey(string text)
    {
        Label.SetLocalizationTextKey(text);
    }
}
