using System;

/// <summary>
/// Data of ConfirmationPopup: the title and description keys with their replacement pairs, and
/// each button's action and label key. With no No action and no No label the popup has only
/// the OK button.
/// </summary>
public class ConfirmationPopupData : PopupData
{
    public string Title;
    public string Description;
    public string[] Replacements;
    public Action OnOk;
    public string OkText;
    public Action OnNo;
    public string NoText;

    public ConfirmationPopupData(string title, string description, string[] replacements = null, Action onOk = null,
        string okText = null, Action onNo = null, string noText = null)
    {
        Title = title;
        Description = description;
        Replacements = replacements;
        OnOk = onOk;
        OkText = okText;
        OnNo = onNo;
        NoText = noText;
    }
}
