/*
 * Shows a popup where the player picks between this device's data and the data linked to a login
 * vendor, for a merge, switch or register flow. Start wires two toggles as a one-of-two choice,
 * sets title and description keys from the flow type, and fills level and coin labels from both
 * data dictionaries. The choose button opens a confirmation whose keys depend on the flow type and
 * the chosen side. Only confirming calls chooseFunction and closes, while the close button calls
 * cancelFunction instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections.Generic;
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using VendorType = FluxCore.Social.SocialTypes.VendorType;

public class UserSelectionPopup : BasePopup
{

    [SerializeField]
    Button ChooseButton;
    [SerializeField]
    Button CloseButton;
    [SerializeField]
    TextMeshProUGUI LocalLevel;
    [SerializeField]
    TextMeshProUGUI LocalCoin;
    [SerializeField]
    TextMeshProUGUI RemoteLevel;
    [SerializeField]
    TextMeshProUGUI RemoteCoin;
    [SerializeField]
    Toggle LocalToggle;
    [SerializeField]
    Toggle RemoteToggle;

    DataSelectionPopupData _userSelectionPopupData;

    [SerializeField] private LocalizedLabelUI title;
    [SerializeField] private LocalizedLabelUI description;

    protected void Start()
    {

        // Read once here, and every handler below uses this value.
        _userSelectionPopupData = Data as DataSelectionPopupData;


        // These are set before the listeners are attached, so no handler fires and the choose
        // button starts disabled.
        RemoteToggle.isOn = false;
        LocalToggle.isOn = false;
        ChooseButton.interactable = false;

        LocalToggle.onValueChanged.AddListener((state) =>
        {
            if (state)
            {
                // Unsetting the other toggle runs its listener, which disables the button. Setting
                // interactable afterwards keeps the button enabled when the choice switches
                // directly between toggles.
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
        // The local toggle is read at click time, and a flow type outside the three handled ones
        // makes the click do nothing.
        ChooseButton.onClick.AddListener(() =>
        {
            if (_userSelectionPopupData.type == SelectionPopUpTypes.Merge)
            {
                if (LocalToggle.isOn)
                {
                    // Each prompt passes a VendorType parameter valued "VendorType." plus the enum
                    // name of vt. Confirming reports true for device data or false for remote,
                    // then closes, while declining runs an empty action and leaves this popup open
                    // for another pick.
                    PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.merge.choose.device.title", "ui.popup.confirmation.vendor.connection.merge.choose.device.definition", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() },
                        () =>
                        {
                            _userSelectionPopupData.chooseFunction(true);
                            Close();

                        }, "ui.popup.confirmation.vendor.connection.choose.button.ok",
                        () =>
                        {

                        }, "ui.popup.confirmation.vendor.connection.choose.button.no"));
                }
                else
                {
                    PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.merge.choose.remote.title", "ui.popup.confirmation.vendor.connection.merge.choose.remote.definition", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() },
                       () =>
                       {
                           _userSelectionPopupData.chooseFunction(false);
                           Close();

                       }, "ui.popup.confirmation.vendor.connection.choose.button.ok",
                         () =>
                        {

                        }, "ui.popup.confirmation.vendor.connection.choose.button.no"));
                }

            }
            else if (_userSelectionPopupData.type == SelectionPopUpTypes.Switch)
            {
                if (LocalToggle.isOn)
                {
                    // This prompt passes null after the OK key and has no decline key, unlike the
                    // other prompts.
                    PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.switch.choose.device.title", "ui.popup.confirmation.vendor.connection.switch.choose.device.definition", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() },
                      () =>
                      {
                          _userSelectionPopupData.chooseFunction(true);
                          Close();

                      }, "ui.popup.confirmation.vendor.connection.choose.button.ok", null));
                }
                else
                {
                    PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.switch.choose.remote.title", "ui.popup.confirmation.vendor.connection.switch.choose.remote.definition", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() },
                       () =>
                       {
                           _userSelectionPopupData.chooseFunction(false);
                           Close();

                       }, "ui.popup.confirmation.vendor.connection.choose.button.ok",
                        () =>
                        {

                        }, "ui.popup.confirmation.vendor.connection.choose.button.no"));
                }
            }
            else if (_userSelectionPopupData.type == SelectionPopUpTypes.Register)
            {
                // Register reuses the merge prompt for the device side and the switch prompt for
                // the remote side.
                if (LocalToggle.isOn)
                {
                    PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.merge.choose.device.title", "ui.popup.confirmation.vendor.connection.merge.choose.device.definition", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() },
                       () =>
                       {
                           _userSelectionPopupData.chooseFunction(true);
                           Close();

                       }, "ui.popup.confirmation.vendor.connection.choose.button.ok",
                         () =>
                         {

                         }, "ui.popup.confirmation.vendor.connection.choose.button.no"));
                }
                else
                {
                    PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.switch.choose.remote.title", "ui.popup.confirmation.vendor.connection.switch.choose.remote.definition", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() },
                      () =>
                      {
                          _userSelectionPopupData.chooseFunction(false);
                          Close();

                      }, "ui.popup.confirmation.vendor.connection.choose.button.ok",
                        () =>
                        {

                        }, "ui.popup.confirmation.vendor.connection.choose.button.no"));
                }
            }



        });

        CloseButton.onClick.AddListener(() =>
        {

            // Cancelling reports neither side through chooseFunction.
            _userSelectionPopupData.cancelFunction();
            Close();
        });


        // Keys are built from the flow type in lower case, so Merge gives
        // "ui.popup.dataselection.merge.title".
        title.SetLocalizationTextKey("ui.popup.dataselection." + _userSelectionPopupData.type.ToString().ToLower() + ".title", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() });
        description.SetLocalizationTextKey("ui.popup.dataselection." + _userSelectionPopupData.type.ToString().ToLower() + ".description", new string[] { "VendorType", "VendorType." + _userSelectionPopupData.vt.ToString() });

        // Entries are read by indexer with no presence check. Both dictionaries need Common and
        // Inventory entries and a coin score under key "1", or the lookup fails.
        LocalLevel.text = (_userSelectionPopupData.dataLocal["Common"] as FluxCommonData).Level + "";
        LocalCoin.text = (_userSelectionPopupData.dataLocal["Inventory"] as FluxInventoryData).Score[1.ToString()] + "";

        // Remote values are read the same way from dataRemote.
        RemoteLevel.text = (_userSelectionPopupData.dataRemote["Common"] as FluxCommonData).Level + "";
        RemoteCoin.text = (_userSelectionPopupData.dataRemote["Inventory"] as FluxInventoryData).Score[1.ToString()] + "";
    }

    void Close()
    {
        // Close only hides the popup, so every handler runs its callback before calling it.
        PopupManager.Hide<UserSelectionPopup>();
    }
}

/// <summary>
/// Holds the vendor, both data sets, the flow type and the two result callbacks for a selection
/// popup. The constructor assigns each argument to its field, and callback and quickParameters go
/// to the base PopupData.
/// </summary>
public class UserSelectionPopupData : PopupData
{
    public VendorType vt;
    public Dictionary<string, SerializableData> dataLocal;
    public Dictionary<string, SerializableData> dataRemote;
    public SelectionPopUpTypes type;
    public Action<bool> chooseFunction;
    /// <summary>
    /// Takes no argument, unlike chooseFunction, which receives the chosen side.
    /// </summary>
    public Action cancelFunction;

    public UserSelectionPopupData(
        VendorType vt,
        Dictionary<string, SerializableData> dataLocal,
        Dictionary<string, SerializableData> dataRemote,
        SelectionPopUpTypes type,
        Action<bool> chooseFunction,
        Action cancelFunction,
        Action callback = null,
        List<object> quickParameters = null)
        : base(callback, quickParameters)
    {
        this.vt = vt;
        this.dataLocal = dataLocal;
        this.dataRemote = dataRemote;
        this.type = type;
        this.chooseFunction = chooseFunction;
        this.cancelFunction = cancelFunction;
    }
}
