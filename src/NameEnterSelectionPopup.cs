/*
 * Menu that lets the player choose between renaming themselves or their pet. Each button opens the
 * matching name popup, not marked as first-time, without hiding this menu. The close button hides
 * the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameEnterSelectionPopup : BasePopup
{
  [SerializeField] private Button NameButton;
  [SerializeField] private Button PetNameButton;
  [SerializeField] private Button CloseButton;

  private void Start()
  {
    NameButton.onClick.AddListener(() =>
    {
      PopupManager.Show<NameEnterPopup>(new NameEnterPopupData(false));
    });

    PetNameButton.onClick.AddListener(() =>
    {
      PopupManager.Show<PetNameEnterPopup>(new PetNameEnterPopupData(false));
    });

    CloseButton.onClick.AddListener(() =>
    {
      PopupManager.Hide<NameEnterSelectionPopup>();
    });
  }
}
