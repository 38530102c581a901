/*
 * Popup that shows a localized success or failure message for a help-center ticket, chosen by the
 * flag passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using com.calnero.localization;

public class TicketResultPopup : BasePopup
{
    [Inject]
    private LocalizationManager _localizationManager;

    [SerializeField]
    private Text Message;

    private const string SuccessMessage = "ui.popup.helpcenter.ticket.success";
    private const string FailMessage = "ui.popup.helpcenter.ticket.fail";

    public void Init(bool isSuccess)
    {
        if (isSuccess)
        {
            Message.text = _localizationManager.GetLocalizedString(SuccessMessage);
        }
        else
        {
            Message.text = _localizationManager.GetLocalizedString(FailMessage);
            // Only the failure path logs an action; success just sets the text.
            LogManager.LogAction(200411);
        }
    }
}
