/*
 * Lets the player pick Facebook friends to send lives to or ask lives from, with the mode taken
 * from the IsSend flag of LifeRequestPopupData. Start wires the buttons, sets the title and looks
 * up the Facebook social API. If there is no API, it hides three containers and stops, leaving the
 * HUD and characters as they were. Otherwise it restricts the HUD, hides characters, subscribes
 * UpdateState to login success and calls it. Each friend item reports selection changes so that
 * the active or passive send/ask button follows whether anything is selected. OnClose reverses the
 * HUD and character changes, unsubscribes and runs the data's callback.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using FluxCore.Social;
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LifeRequestPopup : BasePopup
{
    [Inject] private SignalBus _signalBus;
    [Inject] private SocialInteractionManager _socialInteractionManager;
    [Inject] private ConnectionManager _connectionManager;
    [Inject] private SocialApiManager _socialApiManager;
    [Inject] private FriendManager _friendManager;
    [Inject] private CharacterManager _characterManager;

    [SerializeField] protected Button CloseButton;
    [SerializeField] protected LocalizedLabelUI TitleLabel;
    [SerializeField] protected Transform ItemParent;

    [Header("Container")]
    [SerializeField] protected GameObject NotConnectedContainer;
    [SerializeField] protected GameObject AllSentContainer;
    [SerializeField] protected GameObject NoFriendContainer;
    [SerializeField] protected GameObject FriendListContainer;

    [Header("Select All")]
    [SerializeField] protected Button SelectAllButton;
    [SerializeField] protected Toggle SelectAllToggle;

    [Header("Buttons")]
    [SerializeField] protected Button SendButton;
    [SerializeField] protected Button SendButtonPassive;
    [SerializeField] protected Button AskButton;
    [SerializeField] protected Button AskButtonPassive;
    [SerializeField] protected Button OkButton;
    [SerializeField] protected VendorConnectionButton ConnectButton;

    [Header("Prefabs")]
    [SerializeField] protected LifeRequestFriendItem FriendItemPrefab;

    private List<LifeRequestFriendItem> _friendItems = new List<LifeRequestFriendItem>();

    private LifeRequestPopupData _popupData;
    private bool _isSend;
    private SocialApi _socialApi;

    protected void Start()
    {
        AskButton.onClick.AddListener(OnAskClicked);
        SendButton.onClick.AddListener(OnSendClicked);
        CloseButton.onClick.AddListener(OnCloseButtonClicked);
        OkButton.onClick.AddListener(OnCloseButtonClicked);
        SelectAllButton.onClick.AddListener(OnSelectAllButtonClicked);
        SelectAllToggle.onValueChanged.AddListener(OnSelectAllToggleChanged);

        // If Data is not a LifeRequestPopupData, _popupData stays null and _isSend keeps its
        // default false, so the popup runs in ask mode.
        _popupData = Data as LifeRequestPopupData;
        if (_popupData != null)
        {
            _isSend = _popupData.IsSend;
        }

        if (_isSend)
        {
            TitleLabel.SetLocalizationTextKey("ui.popup.liferequest.send.title");
        }
        else
        {
            TitleLabel.SetLocalizationTextKey("ui.popup.liferequest.ask.title");
        }

        _socialApi = _socialApiManager.getSocialApi(SocialTypes.VendorType.Facebook);
        if (_socialApi == null)
        {
            LogManager.sendLogErrorEvent("Facebook is disabled!!!", LogPriority.Critical);
            NotConnectedContainer.SetActive(false);
            AllSentContainer.SetActive(false);
            FriendListContainer.SetActive(false);
            return;
        }

        // Only the top-left HUD stays visible, without interaction and brought to the front; the
        // signal is keyed by the GameObject name, and OnClose fires its reverse under the same
        // name.
        _signalBus.Fire(new HudDisplaySignal(name)
        {
            ShowAll = false,
            ShowTopLeft = true,
            NoInteraction = true,
            BringHudFront = true
        });

        // Re-running UpdateState after a login lets the connect button lead straight to the friend
        // list without reopening the popup.
        _socialApi.OnLoginSuccess += UpdateState;
        _characterManager.HideCharacters(Data.Name);
        
        UpdateState();
    }

    public override void OnClose()
    {
        base.OnClose();
        _signalBus.Fire(new HudDisplaySignal(name)
        {
            ShowAll = true,
            NoInteraction = false,
            BringHudFront = false
        });

        // _socialApi is null only when Start returned early, in which case no handler was added.
        if (_socialApi != null)
        {
            _socialApi.OnLoginSuccess -= UpdateState;
        }

        _characterManager.ShowCharacters(Data.Name);

        if (_popupData.Callback != null)
        {
            // The callback runs after the HUD, login handler and characters have been restored.
            _popupData.Callback();
        }
    }

    private void UpdateState()
    {
        // Every container and button is switched off first, so each call starts from a blank state
        // and only the chosen branch's elements end up visible.
        NotConnectedContainer.SetActive(false);
        AllSentContainer.SetActive(false);
        FriendListContainer.SetActive(false);
        NoFriendContainer.SetActive(false);
        SelectAllButton.gameObject.SetActive(false);

        SendButton.gameObject.SetActive(false);
        SendButtonPassive.gameObject.SetActive(false);
        AskButton.gameObject.SetActive(false);
        AskButtonPassive.gameObject.SetActive(false);
        OkButton.gameObject.SetActive(false);
        ConnectButton.gameObject.SetActive(false);

        // A session that needs reconnecting is treated the same as an inactive one and shows the
        // connect button.
        if (!_socialApi.IsActive || _socialApi.isReconnectNeeded)
        {
            NotConnectedContainer.SetActive(true);
            ConnectButton.gameObject.SetActive(true);
        }
        else if (_friendManager.LoadAllFriends().Count == 0)
        {
            // This state means the player has no friends at all, unlike the all-sent state, where
            // friends exist but none are eligible.
            NoFriendContainer.SetActive(true);
        }
        else
        {
            // Eligible friends depend on the mode: friends a gift can be sent to, or friends a
            // gift can be asked from.
            List<FriendInfo> playersToSendGif = 
                _isSend ? _socialInteractionManager.GetGiftSendableFriends() : _socialInteractionManager.GetGiftAskableFriends();
            LoadFriends(playersToSendGif);

            var giftAvailableCount = _friendItems.Count;
            bool isAvailable = giftAvailableCount > 0;
            if (isAvailable)
            {
                SelectAllButton.gameObject.SetActive(true);
                // The active button is shown immediately because the toggle below selects every
                // item.
                UpdateButton(true);
                FriendListContainer.SetActive(true);
                // Turning the toggle on selects every item through OnSelectAllToggleChanged; if it
                // was already on, no change event fires, so the new items are selected here.
                SelectAllToggle.isOn = true;
                OnSelectAllToggleChanged(true);
            }
            else
            {
                // Friends exist but none are eligible in this mode, so only the OK button is
                // offered, and it closes the popup.
                AllSentContainer.SetActive(true);
                OkButton.gameObject.SetActive(true);
            }
        }
    }

    private void LoadFriends(List<FriendInfo> friendInfos)
    {
        _friendItems.Clear();

        // Iterating from the last child keeps each index valid while the children of ItemParent
        // are destroyed.
        for (int i = ItemParent.childCount - 1; i >= 0; i--)
        {
            Destroy(ItemParent.GetChild(i).gameObject);
        }

        foreach (FriendInfo info in friendInfos)
        {
            var item = Instantiate(FriendItemPrefab, ItemParent);
            item.SetData(info);
            // The handler is attached per item; the items are destroyed together with their
            // subscriptions on the next LoadFriends.
            item.OnSelect += OnFriendItemSelect;
            _friendItems.Add(item);
        }
    }

    private void OnFriendItemSelect(FriendInfo info, bool isSelected)
    {
        // Selection is recounted over all items on each change: with 3 items, deselecting one
        // leaves 2 selected and the active button stays; deselecting all 3 shows the passive
        // button.
        var isSelectedAny = _friendItems.Count(f => f.IsSelected()) > 0;
        UpdateButton(isSelectedAny);
    }

    private void UpdateButton(bool isSelectedAny)
    {
        if (_isSend)
        {
            // In each mode exactly one of the active and passive buttons is visible, and the other
            // mode's pair stays hidden.
            SendButton.gameObject.SetActive(isSelectedAny);
            SendButtonPassive.gameObject.SetActive(!isSelectedAny);
        }
        else
        {
            AskButton.gameObject.SetActive(isSelectedAny);
            AskButtonPassive.gameObject.SetActive(!isSelectedAny);
        }
    }

    private void OnSelectAllButtonClicked()
    {
        // Flipping the toggle raises onValueChanged, which applies the new state to every item
        // through OnSelectAllToggleChanged.
        SelectAllToggle.isOn = !SelectAllToggle.isOn;
    }

    private void OnSelectAllToggleChanged(bool isOn)
    {
        foreach (LifeRequestFriendItem item in _friendItems)
        {
            item.SetState(isOn);
        }
    }

    private void OnSendClicked()
    {
        // Only the currently selected items are sent; the popup then closes.
        List<FriendInfo> friendsToSendGif = _friendItems
            .Where(f => f.IsSelected())
            .Select(f => f.GetFriendInfo()).ToList();
        _socialInteractionManager.SendGiftToAll(friendsToSendGif);

        OnCloseButtonClicked();
    }

    private void OnAskClicked()
    {
        // Asking needs a network connection; without one, NoConnectionPopup is shown and this
        // popup stays open. Sending does not make this check.
        if (!_connectionManager.HasNetworkConnection())
        {
            PopupManager.Show<NoConnectionPopup>();
            return;
        }

        List<FriendInfo> friendsToAsk = _friendItems
            .Where(f => f.IsSelected())
            .Select(f => f.GetFriendInfo()).ToList();
        _socialInteractionManager.SendGiftRequestToAll(friendsToAsk);

        OnCloseButtonClicked();
    }

    private void OnCloseButtonClicked()
    {
        PopupManager.Hide<LifeRequestPopup>();
    }
}
