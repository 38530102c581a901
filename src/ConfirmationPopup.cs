/*
 * Fills its labels from the popup's ConfirmationPopupData when the popup starts and wires both
 * buttons. Each button first hides the popup and then runs its optional action. The No button
 * shows only when the data gives it an action or a text; the Ok button always shows. Labels
 * without a text key fall back to the default confirmation keys.
 */
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to confirm: shows the title and description of its ConfirmationPopupData and
/// closes on either button, then runs that button's action.
/// </summary>
public class ConfirmationPopup : BasePopup
{
    private const string DefaultOkText = "ui.popup.confirmation.button.ok";
    private const string DefaultNoText = "ui.popup.confirmation.button.no";

    [SerializeField] private LocalizedLabelUI TitleLabel;
    [SerializeField] private LocalizedLabelUI DescriptionLabel;
    [SerializeField] private LocalizedLabelUI OkLabel;
    [SerializeField] private LocalizedLabelUI NoLabel;
    [SerializeField] private Button OkButton;
    [SerializeField] private Button NoButton;

    private void Start()
    {
        // The cast throws if Data holds some other type.
        var data = (ConfirmationPopupData)Data;
        TitleLabel.SetLocalizationTextKey(data.Title, data.Replacements);
        DescriptionLabel.SetLocalizationTextKey(data.Description, data.Replacements);
        OkLabel.SetLocalizationTextKey(data.OkText ?? DefaultOkText);
        NoLabel.SetLocalizationTextKey(data.NoText ?? DefaultNoText);
        // An Ok-only message is made by leaving both OnNo and NoText null.
        NoButton.gameObject.SetActive(data.OnNo != null || data.NoText != null);
        OkButton.onClick.AddListener(() => Answer(data.OnOk));
        NoButton.onClick.AddListener(() => Answer(data.OnNo));
    }

    private void Answer(System.Action action)
    {
        // The popup is hidden before the action runs. A null action therefore still closes the
        // popup.
        PopupManager.Hide<ConfirmationPopup>();
        action?.Invoke();
    }
}
