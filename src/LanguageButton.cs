/*
 * Shows one language entry in a selection list, marks it as selected when its code matches the
 * active language, and switches to that language on click. SetLanguage must run before Start,
 * because Start's first Refresh reads the stored language. Later refreshes come from the
 * language-changed signal, which Start subscribes to and OnDestroy releases. If the language's
 * font bundle is not cached, a click first downloads it, or shows a connection error when offline.
 */
using System;
using DG.Tweening;
using com.calnero.localization;
using com.calnero.localization.ui;
using com.calnero.core.assetloader;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LanguageButton : MonoBehaviour
{
  [Inject] private SignalBus _signalBus;
  [Inject] private LocalizationManager _localizationManager;
  [Inject] private ConnectionManager _connectionManager;
  [Inject] private PopupManager _popupManager;
  [Inject] private IAssetLoader _assetLoader;

  public TMPro.TextMeshProUGUI SelectedText;
  public TMPro.TextMeshProUGUI UnselectedText;
  public GameObject SelectedIcon;
  public Button _button;

  private Language _language;

  private void Start()
  {
    Refresh();
    _button.onClick.AddListener(OnButtonClicked);
    _signalBus.Subscribe<LanguageChangedSignal>(OnLanguageChanged);
  }

  private void OnDestroy()
  {
    _signalBus.TryUnsubscribe<LanguageChangedSignal>(OnLanguageChanged);
  }

  public void SetLanguage(Language language)
  {
    _language = language;
  }

  public void Refresh()
  {
    // Exactly one of the two texts is shown, and the icon is shown only in the selected state.
    if (_language.LanguageCode == _localizationManager.ActiveLanguage)
    {
      SelectedIcon.SetActive(true);
      SelectedText.gameObject.SetActive(true);
      SelectedText.text = _language.Name;
      UnselectedText.gameObject.SetActive(false);
    }
    else
    {
      UnselectedText.gameObject.SetActive(true);
      UnselectedText.text = _language.Name;
      SelectedIcon.SetActive(false);
      SelectedText.gameObject.SetActive(false);
    }
  }

  private void OnLanguageChanged(LanguageChangedSignal languageChangedSignal)
  {
    Refresh();
  }

  private void OnButtonClicked()
  {
    var fontConfig = FontHelper.GetConfig(_language.LanguageCode);
    // A null font config means no extra bundle is needed, so the language changes at once.
    if (fontConfig != null && !_assetLoader.IsBundleCached(fontConfig.BundleName))
    {
      if (_connectionManager.HasNetworkConnection())
      {
        _assetLoader.PrefetchAssetBundle(fontConfig.BundleName, isLoaded =>
        {
          if (!isLoaded)
            return;

          if (_popupManager.IsOpen<DownloadingPopup>())
          {
            _popupManager.Hide<DownloadingPopup>();
          }

          // After a successful prefetch, the retry finds the bundle cached and reaches the
          // change-language branch. A failed prefetch just returns and keeps the current language.
          OnButtonClicked();
        });
      }
      else
      {
        _popupManager.Show<ConnectionErrorPopup>();
      }
    }
    else
    {
      _localizationManager.ChangeLanguage(_language.LanguageCode);
    }
  }
}
