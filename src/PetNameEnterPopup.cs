/*
 * Popup for naming the pet. It works like the player name popup but reads and writes the PetName
 * field of the common data and uses its own default constant. The field starts empty when the
 * stored name is that default or a single space. Confirm or escape saves a changed value, fires a
 * pet-name signal and hides the popup. Its data's first-time flag is never read, and selecting the
 * field only sets a flag.
 */
using DG.Tweening;
using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class PetNameEnterPopup : BasePopup
{
  [Inject] private DataManager _dataManager;
  [Inject] private SignalBus _signalBus;

  [SerializeField] private Button OKButton;
  [SerializeField] private InputField NameField;

  private string initialName;
  private PetNameEnterPopupData Data;
  private bool isTextFieldSelected;
  private const string defaultName = "default.petname";
  private bool isElevated = false;

  private void Start()
  {
    Data = base.Data as PetNameEnterPopupData;

    OKButton.onClick.AddListener(OnOKClicked);
    NameField.GetComponent<OnSelectDetector>().OnSelectAction = OnNameFieldSelect;
    initialName = _dataManager.GetData<FluxCommonData>("Common").PetName;
    NameField.text = initialName == defaultName || initialName == " " ? string.Empty : initialName;
  }

  private void Update()
  {
    if (TouchScreenKeyboard.visible)
    {
      if (!isElevated)
      {
        // Same lift as the name popup: 27% of the canvas height over 0.1 s, started once each time
        // the keyboard appears.
        transform.DOLocalMoveY((GetComponentInParent<Canvas>().transform as RectTransform).rect.height * 0.27f, .1f);
        isElevated = true;
      }
    }
    else
    {
      if (isElevated)
      {
        transform.DOLocalMoveY(0, .1f);
        isElevated = false;
      }
    }
  }

  private void OnNameFieldSelect()
  {
    if (isTextFieldSelected)
    {
      return;
    }
    isTextFieldSelected = true;
  }

  private void OnOKClicked()
  {
    // Saving only on change avoids rewriting the common data. An emptied field stores the default
    // constant.
    if (NameField.text != initialName)
    {
      FluxCommonData common = _dataManager.GetData<FluxCommonData>("Common");
      common.PetName = string.IsNullOrEmpty(NameField.text) ? defaultName : NameField.text;
      _dataManager.SetData("Common", common);
    }

    // The signal carries the same value that would be stored, with the default constant in place
    // of empty text.
    _signalBus.Fire(new PetNameEnterSignal(string.IsNullOrEmpty(NameField.text) ? defaultName : NameField.text));
    Close();
  }
  private void Close()
  {
    PopupManager.Hide<PetNameEnterPopup>();
  }
  public override void OnEscapePressed()
  {
    OnOKClicked();
  }
}
