/*
 * Switches a panel between three sub-areas (contacts, cookbook, news). Each sub-area has its own
 * button and highlight image. Start wires each button to ChangeActiveTab, hides the news button
 * when there are no cutscene newspapers, and clears the asset badge. ChangeActiveTab then keeps
 * one area and its highlight visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class AssetTab : BaseTab
{
    public enum SelectedArea
    {
        Contacts,
        Cookbook,
        News
    }
    [Inject]
    private BadgeManager _badgeManager;
    [Inject]
    private NewspaperManager _newspaperManager;
    [SerializeField]
    private ContactsTab ContactsArea;

    [SerializeField]
    private CookbookTab CookbookArea;

    [SerializeField]
    private NewsTab NewsArea;

    [SerializeField]
    private Button ContactButton;

    [SerializeField]
    private Button CookbookButton;

    [SerializeField]
    private Button NewsButton;

    [SerializeField]
    private GameObject ContactButtonImage;

    [SerializeField]
    private GameObject CookbookButtonImage;

    [SerializeField]
    private GameObject NewsButtonImage;

    /// <summary>
    /// Runs in the editor when inspector values change, so the scene is saved with contacts as the
    /// visible area and the other two hidden.
    /// </summary>
    void OnValidate()
    {
        ContactsArea.gameObject.SetActive(true);
        CookbookArea.gameObject.SetActive(false);
        NewsArea.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        CookbookButton.onClick.AddListener(() => ChangeActiveTab(SelectedArea.Cookbook));
        ContactButton.onClick.AddListener(() => ChangeActiveTab(SelectedArea.Contacts));
        NewsButton.onClick.AddListener(() => ChangeActiveTab(SelectedArea.News));
        // With zero cutscene newspapers the news area would have no items, so its button is
        // hidden; the area itself stays as OnValidate left it.
        if (_newspaperManager.CutsceneNewspapers.Count == 0)
        {
            NewsButton.gameObject.SetActive(false);
        }
        _badgeManager.ClearBadge("taskpopup.asset");
    }

    /// <summary>
    /// Each area and its highlight image get the same comparison result, so for any enum value
    /// exactly one pair is shown. For example, News turns off the cookbook and contacts pairs and
    /// turns on NewsArea and NewsButtonImage.
    /// </summary>
    public void ChangeActiveTab(SelectedArea area)
    {
        CookbookArea.gameObject.SetActive(SelectedArea.Cookbook == area);
        CookbookButtonImage.SetActive(SelectedArea.Cookbook == area);

        ContactButtonImage.SetActive(SelectedArea.Contacts == area);
        ContactsArea.gameObject.SetActive(SelectedArea.Contacts == area);

        NewsButtonImage.SetActive(SelectedArea.News == area);
        NewsArea.gameObject.SetActive(SelectedArea.News == area);
    }
}
