/*
 * Shows a community news item passed as the popup's first parameter. It marks the item seen and
 * builds a newspaper from the item's data to fill the image and the localized title and text
 * labels. One button opens the item's URL, and the close button and outside clicks close the popup
 * through PopupManager.Hide. While open it hides the HUD and characters under the key
 * "CommunityNewsPopup", and OnClose shows both again with the same key.
 */
using com.calnero.localization.ui;
using Zenject;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CommunityNewsPopup : BasePopup
{
    [Inject] private SignalBus _signalBus;
    [Inject] private CommunityNewsManager _communityNewsManager;
    [Inject] private NewspaperManager _newspaperManager;
    [Inject] private CharacterManager _characterManager;

    [SerializeField] private Button GoToFacebookButton;
    [SerializeField] private Image ContentImage;
    [SerializeField] private LocalizedLabelUI TitleLabel, ContentLabel;
    [SerializeField] private Button CloseButton;

    private CommunityNews _communityNews;
    private Newspaper _newspaper;
    private string _url;

    private void Start()
    {
        // Data.Parameters[0] must be a CommunityNews, because the `as` cast yields null and the
        // next line dereferences it.
        _communityNews = Data.Parameters[0] as CommunityNews;
        _url = _communityNews.Url;
        _communityNewsManager.SetNewsSeen(_communityNews.Id);
        _newspaper = _newspaperManager.CreateNewspaperFromData(_communityNews.NewspaperData);

        ContentImage.sprite = _newspaper.Sprite;
        TitleLabel.SetLocalizationTextKey(_newspaper.Title);
        ContentLabel.SetLocalizationTextKey(_newspaper.Text);

        GoToFacebookButton.onClick.AddListener(OnGoToFacebook);
        CloseButton.onClick.AddListener(() => PopupManager.Hide<CommunityNewsPopup>());

        _signalBus.Fire(HudDisplaySignal.CreateHideAll("CommunityNewsPopup"));
        _characterManager.HideCharacters("CommunityNewsPopup");
    }

    private void OnGoToFacebook()
    {
        // The URL is opened first, and then the popup is closed, which runs OnClose and restores
        // the HUD and characters.
        Application.OpenURL(_url);
        PopupManager.Hide<CommunityNewsPopup>();
    }

    public override void OnOutsideClick()
    {
        PopupManager.Hide<CommunityNewsPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();

        // OnClose checks each injected service for null before using it, while Start uses them
        // directly.
        if (_signalBus != null)
        {
            _signalBus.Fire(HudDisplaySignal.CreateShowAll("CommunityNewsPopup"));
        }

        if (_characterManager != null)
        {
            _characterManager.ShowCharacters("CommunityNewsPopup");
        }
    }
}
