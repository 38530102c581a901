/*
 * Lets the player pick local or remote saved data after a conflict, showing the level and coin
 * count of each side. The two toggles act as an exclusive pair, and Choose is enabled only while
 * one of them is on. Choosing passes "local picked" to chooseFunction and closes the popup.
 * Picking remote also stops data sending, deletes the stored user id and shows a restart
 * confirmation. Close counts as choosing local.
 */
using FluxCore;
using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using Zenject;
using com.calnero.localization.ui;

public class LoadDataSelectionPopup : BasePopup
{
    [SerializeField] Button ChooseButton, CloseButton;
    [SerializeField] Text LocalLevel, RemoteLevel, LocalCoin, RemoteCoin;
    [SerializeField] Toggle LocalToggle, RemoteToggle;
    [SerializeField] LocalizedLabelUI title;
    [SerializeField] LocalizedLabelUI description;

    [Inject]
    private DataManager _dataManager;
    LoadDataSelectionPopupData Data;

    void Start()
    {
        // Start reads Data throughout, so this popup must be shown with a
        // LoadDataSelectionPopupData.
        Data = base.Data as LoadDataSelectionPopupData;
        RemoteToggle.isOn = false;
        LocalToggle.isOn = false;
        ChooseButton.interactable = false;
        // Turning one toggle on turns the other off. That fires the other toggle's listener with
        // false, which disables Choose. This true branch then runs after that listener, so its
        // assignment re-enables the button.
        LocalToggle.onValueChanged.AddListener(state =>
        {
            if (state)
            {
                RemoteToggle.isOn = false;
                ChooseButton.interactable = true;
            }
            else
            {
                ChooseButton.interactable = false;
            }
        });
        RemoteToggle.onValueChanged.AddListener(state =>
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
            Data.chooseFunction(LocalToggle.isOn);
            Close();

            // For the remote choice, sending stops and the user id is deleted before a
            // confirmation popup is shown that is given QuitHelper.QuitGame.
            if (!LocalToggle.isOn)
            {
                _dataManager.enableSendData = false;
                PlayerPrefs.DeleteKey("FluxAppUserID");
                PopupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.restart.title"
                    , "ui.popup.confirmation.vendor.connection.restart.definition",
                    null, QuitHelper.QuitGame, "ui.popup.confirmation.vendor.connection.button.ok"));
            }

        });
        CloseButton.onClick.AddListener(() =>
        {
            Data.chooseFunction(true);
            Close();
        });
        title.SetLocalizationTextKey("ui.popup.dataselection.load.title");
        description.SetLocalizationTextKey("ui.popup.dataselection.load.description");
        // Every label starts at "0", so a side that lacks a section or a coin score still shows a
        // number.
        LocalLevel.text = "0";
        LocalCoin.text = "0";
        RemoteLevel.text = "0";
        RemoteCoin.text = "0";
        if (Data.dataLocal.ContainsKey("Common"))
        {
            LocalLevel.text = ((FluxCommonData)Data.dataLocal["Common"]).Level.ToString();
        }
        if (Data.dataLocal.ContainsKey("Inventory"))
        {
            FluxInventoryData inv = (FluxInventoryData)Data.dataLocal["Inventory"];
            if (inv != null)
            {
                // Scores are keyed by ScoreType.Coin's integer value written as a string, not by
                // the enum name.
                if (inv.Score.ContainsKey(((int)ScoreType.Coin).ToString()))
                {
                    LocalCoin.text = inv.Score[((int)ScoreType.Coin).ToString()].ToString();
                }
            }
        }
        if (Data.dataRemote.ContainsKey("Common"))
        {
            RemoteLevel.text = ((FluxCommonData)Data.dataRemote["Common"]).Level.ToString();
        }
        if (Data.dataRemote.ContainsKey("Inventory"))
        {
            FluxInventoryData inv = (FluxInventoryData)Data.dataRemote["Inventory"];
            if (inv != null)
            {
                if (inv.Score.ContainsKey(((int)ScoreType.Coin).ToString()))
                {
                    RemoteCoin.text = inv.Score[((int)ScoreType.Coin).ToString()].ToString();
                }
            }
        }
    }

    private void Close()
    {
        PopupManager.Hide<LoadDataSelectionPopup>();
    }

}
