/*
 * Settings popup whose Start wires each button to a toggle, a link or another popup. It also syncs
 * the sound, music and notification toggles with their managers. Each toggle is a pair of buttons
 * sharing one handler, and only the button matching the current state is active. Opening hides the
 * HUD and the characters and subscribes to comment-count updates; OnClose reverses all three, so
 * the two must stay paired. The notification and achievements buttons give feedback through a
 * short floating-text tween, and only one such tween runs at a time.
 */
using System;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using FluxCore;
using FluxCore.DataGenerator;
using Match3;
using com.calnero.sounds;
using com.calnero.notification;
using com.calnero.localization;
using com.calnero.localization.ui;
using TMPro;
using Zenject;

public class SettingsPopup : BasePopup
{
  [Inject] private FluxManager _fluxManager;
  [Inject] private DataManager _dataManager;
  [Inject] private SoundManager _soundManager;
  [Inject] private NotificationManager _notificationManager;
  [Inject] private LocalizationManager _localizationManager;
  [Inject] private CharacterInfoManager _characterInfoManager;
  [Inject] private ConnectionManager _connectionManager;
  [Inject] private ZendeskManager _zendeskManager;
  [Inject] private LevelManager _levelManager;
  [Inject] private CharacterManager _characterManager;
  [Inject] private SignalBus _signalBus;
  [SerializeField] private Button NameButton;
  [SerializeField] private Button RateUsButton;
  [SerializeField] private Button SupportButton;
  [SerializeField] private Button CloseButton;
  [SerializeField] private Button TermofUseButton;
  [SerializeField] private Button PrivacyPolicyButton;
  [SerializeField] private Button SoundButton;
  [SerializeField] private Button SoundOffButton;
  [SerializeField] private Button MusicButton;
  [SerializeField] private Button MusicOffButton;
  [SerializeField] private Button NotificationButton;
  [SerializeField] private Button NotificationOffButton;
  [SerializeField] private Button TranslationButton;
  [SerializeField] private Button AchievementsButton;
  [SerializeField] private VendorConnectionButton FBButton;
  [SerializeField] private VendorConnectionButton GPButton;
  [SerializeField] private VendorConnectionButton GCButton;
  [SerializeField] private LocalizedLabelUI PlayerId;
  [SerializeField] private LocalizedLabelUI Version;
  [SerializeField] private TextMeshProUGUI NewCommentText;
  [SerializeField] private RectTransform AchievementsButtonTweenText;
  [SerializeField] private RectTransform NotificationButtonTweenText;
  [SerializeField] private Image NewComment;
  [SerializeField] private Button SharePhotoButton;
  [SerializeField] private Button MoreGamesButton;
  [SerializeField] private GameObject ShareUIPrefab;

  /// <summary>
  /// The running feedback tween. It is kept so a new tween can complete it first, and is reset to
  /// null when it finishes.
  /// </summary>
  private Sequence ButtonTweenSequence;

  private void Start()
  {
    LogManager.LogAction(200400);

    SoundButton.onClick.AddListener(OnSoundButtonClicked);
    SoundOffButton.onClick.AddListener(OnSoundButtonClicked);

    MusicButton.onClick.AddListener(OnMusicButtonClicked);
    MusicOffButton.onClick.AddListener(OnMusicButtonClicked);

    NotificationButton.onClick.AddListener(OnNotificationButtonClicked);
    NotificationOffButton.onClick.AddListener(OnNotificationButtonClicked);
    TranslationButton.onClick.AddListener(OnTranslationButtonClicked);

    AchievementsButton.onClick.AddListener(OnAchievementsButtonClicked);

    NameButton.onClick.AddListener(OnNameButtonClicked);

    RateUsButton.onClick.AddListener(OnRateUsButtonClicked);

    SupportButton.onClick.AddListener(OnSupportButtonClicked);

    TermofUseButton.onClick.AddListener(OnTermofUseButtonClicked);

    PrivacyPolicyButton.onClick.AddListener(OnPrivacyPolicyButtonCLicked);

    CloseButton.onClick.AddListener(Close);

    // Sets the badge once now; the subscription made at the end of Start handles later count
    // changes.
    UpdateZendeskCommentCount();

    SharePhotoButton.onClick.AddListener(() =>
    {
      Instantiate(ShareUIPrefab, PopupManager.DefaultCanvas);
    });
    MoreGamesButton.onClick.AddListener(OnMoreGamesButtonClicked);
    string version;
    // Outside the Unity development platform, the version comes from the build meta info when it
    // loads. Otherwise the application version is used.
    if (_fluxManager.developmentPlatform != DevelopmentPlatform.UNITY)
    {
      BuildMetaInfo metaInfo = BuildMetaInfo.LoadInfo();
      if (metaInfo != null) version = metaInfo.GeneratedVersion;
      else
      {
        Debug.Log("Build Meta Info not found");
        version = Application.version;
      }
    }
    else
    {
      version = Application.version;
    }
    // The shown value is the version, a hyphen, then the level collection version.
    Version.SetReplacementList(
      new string[]{
        "Version",
        version + "-" + _levelManager.GetLevelCollectionVersion()
    });

    PlayerId.SetReplacementList(
      new string[]{
        "PlayerId",
        _fluxManager.GetFluxAppUID()
    });

    // Each toggle pair shows only the button that matches the manager's current state.
    SoundButton.gameObject.SetActive(_soundManager.SoundEnable);
    SoundOffButton.gameObject.SetActive(!_soundManager.SoundEnable);
    MusicButton.gameObject.SetActive(_soundManager.MusicEnable);
    MusicOffButton.gameObject.SetActive(!_soundManager.MusicEnable);
    NotificationButton.gameObject.SetActive(_notificationManager.NotificationEnabled);
    NotificationOffButton.gameObject.SetActive(!_notificationManager.NotificationEnabled);
    AchievementsButtonTweenText.gameObject.SetActive(false);

    // The first vendor button is always shown here and the second is always hidden.
    GPButton.gameObject.SetActive(true);
    GCButton.gameObject.SetActive(false);

    // Hides all HUD elements and the characters named by this popup's data. OnClose sends the
    // matching show calls with the same arguments.
    _signalBus.Fire(HudDisplaySignal.CreateHideAll("SettingsPopup"));
    _characterManager.HideCharacters(Data.Name);
    Subscribe();
  }

  private void UpdateZendeskCommentCount()
  {
    // A positive count shows the badge with the number; zero or less hides it.
    int count = _zendeskManager.UpdateCount;
    if (count > 0)
    {
      NewComment.gameObject.SetActive(true);
      NewCommentText.text = count.ToString();
    }
    else
      NewComment.gameObject.SetActive(false);
  }

  private void Close()
  {
    PopupManager.Hide<SettingsPopup>();
  }

  public override void OnClose()
  {
    base.OnClose();

    // OnClose skips each step whose injected dependency is null.
    if (_characterManager != null)
    {
      _characterManager.ShowCharacters(Data.Name);
    }

    if (_signalBus != null)
    {
      _signalBus.Fire(HudDisplaySignal.CreateShowAll("SettingsPopup"));
    }
    CancelSubscription();
  }

  private void OnSoundButtonClicked()
  {
    // The logged action is chosen from the state before the toggle, so turning on and turning off
    // log different actions.
    LogManager.LogAction(_soundManager.SoundEnable ? 200401 : 200402);
    _soundManager.SoundEnable = !_soundManager.SoundEnable;

    SoundButton.gameObject.SetActive(_soundManager.SoundEnable);
    SoundOffButton.gameObject.SetActive(!_soundManager.SoundEnable);
  }

  private void OnMusicButtonClicked()
  {
    LogManager.LogAction(_soundManager.MusicEnable ? 200403 : 200404);
    _soundManager.MusicEnable = !_soundManager.MusicEnable;

    MusicButton.gameObject.SetActive(_soundManager.MusicEnable);
    MusicOffButton.gameObject.SetActive(!_soundManager.MusicEnable);
  }

  private void OnNotificationButtonClicked()
  {
    _notificationManager.NotificationEnabled = !_notificationManager.NotificationEnabled;

    NotificationButton.gameObject.SetActive(_notificationManager.NotificationEnabled);
    NotificationOffButton.gameObject.SetActive(!_notificationManager.NotificationEnabled);

    // After flipping, the enabled state picks the on or off feedback text.
    if (_notificationManager.NotificationEnabled)
    {
      PlayButtonTween(
        NotificationButtonTweenText,
        _localizationManager.GetLocalizedString("ui.popup.settings.notificationbutton.tween.on")
      );
    }
    else
    {
      PlayButtonTween(
        NotificationButtonTweenText,
        _localizationManager.GetLocalizedString("ui.popup.settings.notificationbutton.tween.off")
      );
    }

    // Turning notifications off stores today's short date string under this key; turning them on
    // deletes the key.
    const string gamePushPreferencesKey = "NotifyMe.LastEnabledDate";

    if (!_notificationManager.NotificationEnabled)
    {
      PlayerPrefs.SetString(gamePushPreferencesKey, DateTime.Now.ToShortDateString());
    }
    else
    {
      PlayerPrefs.DeleteKey(gamePushPreferencesKey);
    }
  }
  private void OnAchievementsButtonClicked()
  {
    // Behaviour depends on the first vendor button's state. Connected opens the platform
    // achievements UI, while connect, disabled and reconnect each show their own hint text. Any
    // other state does nothing.
    VendorConnectionButton.ConnectionStates state = GPButton.GetState();
    if (state == VendorConnectionButton.ConnectionStates.Connected)
    {
      Social.ShowAchievementsUI();
    }
    else if (state == VendorConnectionButton.ConnectionStates.Connect)
    {
      PlayButtonTween(
        AchievementsButtonTweenText,
        _localizationManager.GetLocalizedString("ui.popup.settings.achievementbutton.tween.googleplay.connect")
      );
    }
    else if (state == VendorConnectionButton.ConnectionStates.Disabled)
    {
      PlayButtonTween(
        AchievementsButtonTweenText,
        _localizationManager.GetLocalizedString("ui.popup.settings.achievementbutton.tween.googleplay.disabled")
      );
    }
    else if (state == VendorConnectionButton.ConnectionStates.Reconnect)
    {
      PlayButtonTween(
        AchievementsButtonTweenText,
        _localizationManager.GetLocalizedString("ui.popup.settings.achievementbutton.tween.googleplay.reconnect")
      );
    }
  }

  private void PlayButtonTween(RectTransform rect, string text)
  {
    // A tween still running is completed first, so its end cannot hide the text of this one.
    ButtonTweenSequence?.Kill(true);
    rect.gameObject.SetActive(true);
    // Every run starts at the anchor, at 75% scale and fully transparent, so each feedback plays
    // the same way.
    rect.anchoredPosition = Vector2.zero;
    rect.localScale = Vector3.one * 0.75f;
    TextMeshProUGUI tmpText = rect.GetComponent<TextMeshProUGUI>();
    tmpText.text = text;
    tmpText.color = new Color(tmpText.color.r, tmpText.color.g, tmpText.color.b, 0);

    float appearTime = 0.5f;
    float disappearTime = 1f;

    // For the first 0.5 s the text rises to y 75, grows to full scale and fades in, all with
    // OutBack easing. It then animates for 1 s more to the same y 75, holding in place before it
    // is hidden, for 1.5 s in total.
    ButtonTweenSequence = DOTween.Sequence().Append(rect.DOAnchorPosY(75, appearTime).SetEase(Ease.OutBack)) //first y movement
      .Insert(0, rect.DOScale(Vector3.one, appearTime).SetEase(Ease.OutBack))     //scale
      .Insert(0, tmpText.DOFade(1, appearTime).SetEase(Ease.OutBack))       //transparency
      .Append(rect.DOAnchorPosY(75, disappearTime)) //second y movement
      .OnComplete(() =>                             //OnComplete
      {
        // Because Kill(true) runs this callback, an interrupted text is hidden before the next
        // call shows it again, and the next call finds nothing to kill.
        ButtonTweenSequence = null;
        rect.gameObject.SetActive(false);
      });
  }

  private void OnTranslationButtonClicked()
  {
    PopupManager.Show<LanguageSelectPopup>();
  }

  private void OnNameButtonClicked()
  {
    // When IsDuckUnlocked is true the player chooses what to rename. Otherwise the name popup
    // opens directly, not marked as first-time.
    if (_characterInfoManager.IsDuckUnlocked())
    {
      PopupManager.Show<NameEnterSelectionPopup>();
    }
    else
    {
      PopupManager.Show<NameEnterPopup>(new NameEnterPopupData(false));
    }
  }

  private void OnRateUsButtonClicked()
  {
    StoreHelper.OpenStoreLink(_fluxManager);
  }

  private void OnTermofUseButtonClicked()
  {
    Application.OpenURL("http://www.studio.example/termsofservice/");
  }

  private void OnPrivacyPolicyButtonCLicked()
  {
    Application.OpenURL("http://www.studio.example/privacypolicy/");
  }

  private void OnSupportButtonClicked()
  {
    // Support needs both a network connection and a ready support manager. If either is missing,
    // the connection error popup is shown instead.
    if (_connectionManager.HasNetworkConnection() && _zendeskManager.IsReady())
    {
      PopupManager.Show<ZendeskPopup>();
    }
    else
    {
      PopupManager.Show<ConnectionErrorPopup>();
    }
  }

  private void OnMoreGamesButtonClicked()
  {
    // In the editor this always shows the connection error popup, whatever the network state.
    if (Application.isEditor
      || !_connectionManager.HasNetworkConnection())
    {
      PopupManager.Show<ConnectionErrorPopup>();
    }
    else
    {
      LogManager.LogAction(200407);
      PopupManager.Show<CrossPromotionPopup>();
    }
  }
  #region SIGNALS

  public void Subscribe()
  {
    // Subscribed in Start and removed in OnClose, so the badge updates live only while the popup
    // is open.
    _signalBus.Subscribe<ZendeskCommentUpdatedSignal>(UpdateZendeskCommentCount);
  }

  public void CancelSubscription()
  {
    if (_signalBus != null)
    {
      _signalBus.TryUnsubscribe<ZendeskCommentUpdatedSignal>(UpdateZendeskCommentCount);
    }
  }

  #endregion
}
