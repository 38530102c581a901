/*
 * Popup where the player types their name. The field is prefilled from the stored common data,
 * unless that data holds the default name constant or a single space. Confirming, or pressing
 * escape, saves a changed value, fires a name-entered signal with the name and the first-time
 * flag, then hides the popup. An empty field is stored and signalled as the default constant.
 * While the touch keyboard is visible, a short tween raises the popup, and it moves back down when
 * the keyboard hides.
 */
using DG.Tweening;
using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class NameEnterPopup : BasePopup
{
  [Inject] private DataManager _dataManager;
  [Inject] private SignalBus _signalBus;

  [SerializeField] private Button OKButton;
  [SerializeField] private InputField NameField;

  private string initialName;
  private NameEnterPopupData Data;
  private bool isTextFieldSelected;
  private const string defaultName = "default.name";
  private bool isElevated = false;

  private void Start()
  {
    // The popup data carries the first-time flag, which decides which actions are logged here and
    // on select and confirm.
    Data = base.Data as NameEnterPopupData;
    if (Data.isFirstTime)
    {
      LogManager.LogAction(200010);
    }

    OKButton.onClick.AddListener(OnOKClicked);
    NameField.GetComponent<OnSelectDetector>().OnSelectAction = OnNameFieldSelect;
    initialName = _dataManager.GetData<FluxCommonData>("Common").Name;
    NameField.text = initialName == defaultName || initialName == " " ? string.Empty : initialName;
  }

  private void Update()
  {
    if (TouchScreenKeyboard.visible)
    {
      if (!isElevated)
      {
        // Raises the popup by 27% of the parent canvas height in 0.1 s, so a 1920-high canvas
        // lifts it about 518 units. The flag stops the tween from restarting every frame.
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
    // Only the first selection during this popup's life is logged.
    if (isTextFieldSelected)
    {
      return;
    }
    isTextFieldSelected = true;

    if (Data.isFirstTime)
    {
      LogManager.LogAction(200011);
    }
    else
    {
      LogManager.LogAction(200405);
    }
  }

  private void OnOKClicked()
  {
    if (Data.isFirstTime)
    {
      LogManager.LogAction(200012, 0, new System.Collections.Generic.Dictionary<string, object>(){
        {"name", NameField.text}
      });
    }
    else
    {
      LogManager.LogAction(200406);
    }

    // Comparing with the starting text skips the save when nothing changed. Clearing a prefilled
    // name counts as a change and stores the default constant.
    if (NameField.text != initialName)
    {
      FluxCommonData common = _dataManager.GetData<FluxCommonData>("Common");
      common.Name = string.IsNullOrEmpty(NameField.text) ? defaultName : NameField.text;
      _dataManager.SetData("Common", common);
    }

    _signalBus.Fire(new NameEnterSignal(string.IsNullOrEmpty(NameField.text) ? defaultName : NameField.text, Data.isFirstTime));
    Close();
  }

  public override void OnEscapePressed()
  {
    OnOKClicked();
  }

  private void Close()
  {
    PopupManager.Hide<NameEnterPopup>();
  }
}
