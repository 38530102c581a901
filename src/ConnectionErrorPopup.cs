using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that what they asked for needs an internet connection.
/// </summary>
public class ConnectionErrorPopup : BasePopup
{
    [SerializeField] private Button OkButton;

    private void Start()
    {
        OkButton.onClick.AddListener(() => PopupManager.Hide<ConnectionErrorPopup>());
    }
}
