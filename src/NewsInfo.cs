/*
 * Shows one newspaper entry: SetData sets the title and text keys, takes the entry's sprite from
 * the atlas listener and sizes the image to the sprite's native size, and Start sends back clicks
 * to the news tab.
 */
using UnityEngine;
using com.calnero.localization.ui;
using UnityEngine.UI;
using Zenject;

public class NewsInfo : MonoBehaviour
{
    [Inject]
    private NewspaperManager _newspaperManager;

    [Inject]
    private NewspaperAtlasListener _atlasListener;

    [SerializeField]
    private NewsTab NewsTab;

    [SerializeField]
    private Button BackButton;

    [SerializeField]
    private LocalizedLabelUI TitleKey;

    [SerializeField]
    private LocalizedLabelUI ContentKey;

    [SerializeField]
    private Image NewsImage;

    void Start()
    {
        BackButton.onClick.AddListener(() => { NewsTab.OnBackClicked(); });
    }

    public void SetData(Newspaper news)
    {
        TitleKey.SetLocalizationTextKey(news.Title);
        ContentKey.SetLocalizationTextKey(news.Text);
        NewsImage.sprite = _atlasListener.GetSprite(news);
        NewsImage.SetNativeSize();
    }
}
