/*
 * Shows a friends list for the Facebook social API, or a not-connected view when the API is
 * inactive or needs reconnecting. Start caches the API, subscribes UpdateState to its
 * login-success event and builds the first state; OnDestroy removes that subscription. When
 * connected, the list holds the player's own entry plus all loaded friends, sorted by level. Two
 * buttons open a community page in the browser and swap the tasks popup for a life request popup.
 */
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using FluxCore.Social;
using FluxCore.Social.Facebook;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using SocialTypes = FluxCore.Social.SocialTypes;
using FluxCore.DataGenerator;

public class FriendsTab : BaseTab
{
    public enum SelectedArea
    {
        Friends,
        Community
    }
    [Inject]
    private FluxManager _fluxManager;

    [Inject]
    private FluxCore.DataGenerator.DataManager _dataManager;

    [Inject]
    private FriendManager _friendManager;
    
    [Inject]
    private SocialApiManager _socialApiManager;

    [Inject]
    private GameConfigurationManager _configManager;
    
    [Inject]
    private PopupManager _popupManager;

    [SerializeField]
    private GameObject NotConnectedArea;

    [SerializeField]
    private ScrollRect ScrollList;

    [SerializeField]
    private TaskFriendItem TaskFriendItemPrefab;

    [SerializeField]
    private GameObject ConnectedRightArea;

    [SerializeField]
    private GameObject NotConnectedRightArea;

    [SerializeField]
    private Button CommunityButton;

    [SerializeField]
    private Button RequestButton;

    private SocialApi _socialApi;

	void Start()
	{
        _socialApi = _socialApiManager.getSocialApi(SocialTypes.VendorType.Facebook);
        // With no API object both main areas are hidden and nothing is subscribed, which is why
        // OnDestroy checks for null.
        if (_socialApi == null)
        {
            NotConnectedArea.gameObject.SetActive(false);
            ScrollList.gameObject.SetActive(false);
            return;
        }

        _socialApi.OnLoginSuccess += UpdateState;

        CommunityButton.onClick.AddListener(OnCommunityClick);
        RequestButton.onClick.AddListener(OnRequestClick);
        UpdateState();
    }

    private void UpdateState()
    {
        // All four areas are hidden first so each call shows only the pair for the current state,
        // however many times login success fires.
        NotConnectedArea.gameObject.SetActive(false);
        ScrollList.gameObject.SetActive(false);
        ConnectedRightArea.gameObject.SetActive(false);
        NotConnectedRightArea.gameObject.SetActive(false);

        if (_socialApi.IsActive == false || _socialApi.isReconnectNeeded)
        {
            NotConnectedArea.SetActive(true);
            NotConnectedRightArea.SetActive(true);
        }
        else
        {
            ConnectedRightArea.gameObject.SetActive(true);
            ScrollList.gameObject.SetActive(true);
            var friends = new List<FriendInfo>();

            FluxCommonData fluxCommonData = _dataManager.GetData<FluxCommonData>("Common");
            // The player's own entry is built from the app UID, the common data and the API's self
            // social data, and is added before the friends.
            FriendSocialData selfSocialData = ((FacebookApi)_socialApiManager.getSocialApi(SocialTypes.VendorType.Facebook)).selfSocialData;
            FriendInfo selfFriendInfo = new FriendInfo(_fluxManager.GetFluxAppUID(), fluxCommonData, selfSocialData);
            friends.Add(selfFriendInfo);
            friends.AddRange(_friendManager.LoadAllFriends());

            // Items of an earlier call, from OnLoginSuccess, go before the list is built again.
            foreach (Transform child in ScrollList.content)
                Destroy(child.gameObject);
            // Highest level first. OrderByDescending is stable, so on a level tie the player's own
            // entry stays ahead of friends. The reference comparison marks only that entry as
            // self.
            foreach (var friend in friends.OrderByDescending(f => f.CommonData.Level))
            {
                var item = Instantiate(TaskFriendItemPrefab, ScrollList.content);
                item.Init(friend, friend == selfFriendInfo);
            }
        }
    }

    private void OnRequestClick()
    {
        // The tasks popup is hidden while the life request popup is up; the callback reopens it
        // with the "FriendsTab" argument.
        _popupManager.Hide<TasksPopup>();
        _popupManager.Show<LifeRequestPopup>(new LifeRequestPopupData(false, () => {
            _popupManager.Show<TasksPopup>(new TasksPopupData("FriendsTab"));
        }));
    }

    private void OnCommunityClick()
    {
        // The address comes from the FacebookCommunityUrl configuration key, with a built-in
        // default when the key is absent.
        Application.OpenURL(_configManager.GetStringConfiguration("FacebookCommunityUrl", "https://www.facebook.com/manorcafegame/"));
    }

    private void OnDestroy()
    {
        if (_socialApi != null)
        {
            _socialApi.OnLoginSuccess -= UpdateState;
        }
    }
}
