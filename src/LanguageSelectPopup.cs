/*
 * Popup that lists every language the localization manager returns. Start creates one
 * LanguageButton under the list container for each language and hands it that language before the
 * button's own Start runs. The close button hides this popup.
 */
using com.calnero.localization;
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LanguageSelectPopup : BasePopup
{
  [Inject] private LocalizationManager _localizationManager;

  [SerializeField] private Button CloseButton;
  [SerializeField] private Transform LanguagesList;
  [SerializeField] private LanguageButton LanguageButtonPrefab;

  private void Start()
  {
    CloseButton.onClick.AddListener(Close);
    foreach (var language in _localizationManager.GetLanguages())
    {
      var button = Instantiate(LanguageButtonPrefab, LanguagesList);
      button.SetLanguage(language);
    }
  }

  private void Close()
  {
    PopupManager.Hide<LanguageSelectPopup>();
  }
}
