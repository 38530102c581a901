using UnityEngine;
using UnityEngine.UI;
using Zendesk;

/// <summary>
/// The help center: the player writes a message to support and sends it. The popup closes and
/// TicketResultPopup tells whether the request was sent.
/// </summary>
public class ZendeskPopup : BasePopup
{
    [SerializeField] private InputField MessageField;
    [SerializeField] private Button SendButton;
    [SerializeField] private Button CloseButton;

    private void Start()
    {
        SendButton.onClick.AddListener(Send);
        CloseButton.onClick.AddListener(() => PopupManager.Hide<ZendeskPopup>());
    }

    private void Send()
    {
        if (string.IsNullOrWhiteSpace(MessageField.text))
            return;

        SendButton.interactable = false;
        ZendeskSupport.CreateRequest(MessageField.text, isSent =>
        {
            PopupManager.Hide<ZendeskPopup>();
            PopupManager.Show<TicketResultPopup>().Init(isSent);
        });
    }
}
