/*
 * Shows a popup where the player keeps either the local save or the remote one, comparing the
 * level and coin count read from each side's data dictionaries. Start reads the
 * LoadDataSelectionPopupData, wires two toggles as a one-of-two choice, and enables the choose
 * button only while one toggle is on. chooseFunction receives the choice once, with true meaning
 * local, and dismissing the popup also reports true. Choosing remote also blocks cloud sync,
 * removes the stored user id and asks the player to quit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.localization.ui;
using Zenject;


public class DataSelectionPopup : BasePopup
{
    [Inject] private FluxCore.DataGenerator.DataManager _dataManager;


    [SerializeField]
    Button ChooseButton;
    [SerializeField]
    Button CloseButton;
    [SerializeField]
    Text LocalLevel;
    [SerializeField]
    Text RemoteLevel;
    [SerializeField]
    Text LocalCoin;
    [SerializeField]
    Text RemoteCoin;
    [SerializeField]
    Toggle LocalToggle;
    [SerializeField]
    Toggle RemoteToggle;

    [SerializeField] private LocalizedLabelUI title;
    [SerializeField] private LocalizedLabelUI description;

    /// <summary>
    /// Hides the base Data under the same name and is filled by the cast at the start of Start. It
    /// is null if the popup was shown with another data type.
    /// </summary>
    LoadDataSelectionPopupData Data;

    /// <summary>
    /// Computed during Start and sent as 1 or 0 with each logged action.
    /// </summary>
    bool _isDifferentDevice = false;

    void Start()
    {
        Data = base.Data as LoadDataSelectionPopupData;

        _isDifferentDevice = false;


        // These run before the listeners are attached, so no handler fires here and the player
        // must make a pick.
        RemoteToggle.isOn = false;
        LocalToggle.isOn = false;
        ChooseButton.interactable = false;

        LocalToggle.onValueChanged.AddListener((state) =>
        {
            if (state)
            {
                // Turning the other toggle off runs that toggle's listener, which disables the
                // button. Enabling the button afterwards keeps it usable when the choice moves
                // straight from one toggle to the other.
                RemoteToggle.isOn = false;
                ChooseButton.interactable = true;
            }
            else
            {
                ChooseButton.interactable = false;

            }
        });

        RemoteToggle.onValueChanged.AddListener((state) =>
        {
            if (state)
            {
                LocalToggle.isOn = false;
                ChooseButton.interactable = true;
            }
            else
            {
                ChooseButton.interactable = false;

            }
        });
        ChooseButton.onClick.AddListener(() =>
        {

            // The toggle is read at click time: true keeps the local data and false takes the
            // remote data.
            Data.chooseFunction(LocalToggle.isOn);
            LogManager.LogAction(LocalToggle.isOn ? 200171 : 200172, _isDifferentDevice ? 1 : 0);
            Close();


            if (!LocalToggle.isOn)
            {
                // Only the remote choice reaches this point. Cloud sync is blocked and the stored
                // user id key is removed, then a prompt is shown whose confirm action quits the
                // game.
                _dataManager.ForceDisableCloudSync = true;
                PlayerPrefs.DeleteKey("FluxAppUserID");
                PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.restart.title", "ui.popup.confirmation.vendor.connection.restart.definition", null, () =>
                 {
                     QuitHelper.QuitGame();
                 }, "ui.popup.confirmation.vendor.connection.button.ok", null));
            }
        });

        CloseButton.onClick.AddListener(() =>
        {

            // Dismissing the popup counts as keeping the local data.
            Data.chooseFunction(true);
            Close();
        });

        title.SetLocalizationTextKey("ui.popup.dataselection.load.title");
        description.SetLocalizationTextKey("ui.popup.dataselection.load.description");

        // These defaults stay when a side has no matching entry or no coin score.
        LocalLevel.text = "0";
        LocalCoin.text = "0";
        RemoteLevel.text = "0";
        RemoteCoin.text = "0";

        if (Data.dataLocal.ContainsKey("Common"))
        {
            LocalLevel.text = (Data.dataLocal["Common"] as FluxCommonData).Level + "";
        }
        if (Data.dataLocal.ContainsKey("Inventory"))
        {
            var data = Data.dataLocal["Inventory"] as FluxInventoryData;
            if (data != null && data.Score.ContainsKey(((int)ScoreType.Coin).ToString()))
            {
                LocalCoin.text = data.Score[((int)ScoreType.Coin).ToString()] + "";
            }
        }


        if (Data.dataRemote.ContainsKey("Common"))
        {
            FluxCommonData remoteCommon = Data.dataRemote["Common"] as FluxCommonData;
            RemoteLevel.text = remoteCommon.Level + "";
            // True only when LastDevice is non-empty and differs from this device's id. An empty
            // or missing LastDevice leaves the flag false.
            _isDifferentDevice = !string.IsNullOrEmpty(remoteCommon.LastDevice) && remoteCommon.LastDevice != FluxCore.FluxManager.GetUserDeviceID();
        }

        if (Data.dataRemote.ContainsKey("Inventory"))
        {
            var data = Data.dataRemote["Inventory"] as FluxInventoryData;
            if (data != null && data.Score.ContainsKey(((int)ScoreType.Coin).ToString()))
            {
                RemoteCoin.text = data.Score[((int)ScoreType.Coin).ToString()] + "";
            }
        }
        // This is logged after the flag is set, so the open event and the later choose event carry
        // the same device value.
        LogManager.LogAction(200170, _isDifferentDevice ? 1 : 0);
    }

    void Close()
    {
        PopupManager.Hide<DataSelectionPopup>();
    }
}

public class LoadDataSelectionPopupData : PopupData
{
    public Dictionary<string, SerializableData> dataLocal;
    public Dictionary<string, SerializableData> dataRemote;
    public SelectionPopUpTypes type;
    public Action<bool> chooseFunction;

    public LoadDataSelectionPopupData(
        Dictionary<string, SerializableData> dataLocal,
        Dictionary<string, SerializableData> dataRemote,
        Action<bool> chooseFunction,
        Action callback = null,
        List<object> quickParameters = null)
        : base(callback, quickParameters)
    {
        this.dataLocal = dataLocal;
        this.dataRemote = dataRemote;
        this.chooseFunction = chooseFunction;
    }
}
