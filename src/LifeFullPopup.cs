using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that their lives are already full, so a received life cannot be taken.
/// </summary>
public class LifeFullPopup : BasePopup
{
    [SerializeField] private Button OkButton;

    private void Start()
    {
        OkButton.onClick.AddListener(() => PopupManager.Hide<LifeFullPopup>());
    }
}
