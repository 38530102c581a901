using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that the device is out of space and the game can no longer save; its
/// button quits the game. IsFired keeps it to once a session.
/// </summary>
public class DiskFullPopup : BasePopup
{
    private const string MessageKey = "ui.popup.diskfull.";

    public static bool IsFired;

    [SerializeField] private LocalizedLabelUI MessageLabel;
    [SerializeField] private Button QuitButton;

    private void Start()
    {
        MessageLabel.SetLocalizationTextKey(MessageKey + ((DiskFullPopupData)Data).ErrorType.ToString().ToLower());
        QuitButton.onClick.AddListener(QuitHelper.QuitGame);
    }

    /// <summary>The popup cannot be dismissed: the game cannot go on saving.</summary>
    public override void OnEscapePressed()
    {
    }
}
