/*
 * One community news row in the inbox. Init must run before Start, because Start reads the stored
 * news to set the icon and the title and text keys, and it also wires the buttons. Go opens the
 * news URL, and Delete removes the news from the manager by Id, then destroys the row.
 */
using DG.Tweening;
using FluxCore.Social;
using TMPro;
using com.calnero.localization.ui;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class InboxItemCommunityNews : MonoBehaviour
{
    [Inject]
    private CommunityNewsManager _communityNewsManager;

    [SerializeField]
    private Button GoButton;

    [SerializeField]
    private Button DeleteButton;

    [SerializeField]
    private Image IconImage;

    [SerializeField]
    private LocalizedLabelUI TitleLabel;

    [SerializeField]
    private LocalizedLabelUI TextLabel;

    private CommunityNews _communityNews;

    public void Init(CommunityNews communityNews)
    {
        _communityNews = communityNews;
    }

    void Start()
    {
        GoButton.onClick.AddListener(OnGoClick);
        DeleteButton.onClick.AddListener(OnDeleteClick);

        IconImage.sprite = _communityNews.Sprite;
        TitleLabel.SetLocalizationTextKey(_communityNews.Title);
        TextLabel.SetLocalizationTextKey(_communityNews.Text);
    }

    void OnDeleteClick()
    {
        _communityNewsManager.DeleteNews(_communityNews.Id);

        Destroy(gameObject);
    }

    private void OnGoClick()
    {
        Application.OpenURL(_communityNews.Url);
    }
}
