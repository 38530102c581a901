/*
 * Shows one newspaper entry in the news list. Init stores the newspaper and owning tab, sets the
 * sprite and an episode label, shows a badge if one is set for this item, and hooks the button. A
 * click clears that badge and hands the newspaper to the tab, which opens its detail view.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using com.calnero.localization.ui;

public class NewsItem : MonoBehaviour
{
    [Inject]
    private NewspaperManager _newspaperManager;
    [Inject]
    private BadgeManager _badgeManager;
    [Inject]
    private NewspaperAtlasListener _atlasListener;

    [SerializeField]
    private Image NewsImage;

    [SerializeField]
    private LocalizedLabelUI NameLabel;

    [SerializeField]
    private Button Button;

    [SerializeField]
    private GameObject Badge;

    private NewsTab _newsTab;
    private Newspaper _news;
    private string _badgeName;

    private const string LocalizationKey = "ui.popup.tasks.tab.news.episode";

    public void Init(Newspaper newspaper, NewsTab newsTab)
    {
        _news = newspaper;
        _newsTab = newsTab;

        // The object name and the badge key below both join episode number and order with no
        // separator.
        name = "NewsItem_" + newspaper.EpisodeNo + newspaper.Order;

        NewsImage.sprite = _atlasListener.GetSprite(newspaper);
        // The label text comes from LocalizationKey, with "EpisodeNo" and the episode number given
        // as a name and value pair.
        NameLabel.SetReplacementList(new string[]
        {
            "EpisodeNo", newspaper.EpisodeNo
        });

        NameLabel.SetLocalizationTextKey(LocalizationKey);

        _badgeName = "taskpopup.news.item" + newspaper.EpisodeNo + newspaper.Order;
        Badge.gameObject.SetActive(_badgeManager.HasBadge(_badgeName));
        Button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        // The badge is cleared in the manager and hidden here, since the item does not read
        // HasBadge again after Init.
        _badgeManager.ClearBadge(_badgeName);
        _newsTab.OnNewsItemClicked(_news);

        Badge.gameObject.SetActive(false);
    }
}
