/*
 * Lists cutscene newspapers grouped by episode, with episodes in numeric order and items within
 * each in ascending Order. It swaps between the list and a detail view. Items call
 * OnNewsItemClicked, while the back action and OnDisable restore the list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class NewsTab : MonoBehaviour
{
    [Inject]
    private NewspaperManager _newspaperManager;
    [Inject]
    private BadgeManager _badgeManager;

    [SerializeField]
    private ScrollRect ListItemRect;

    [SerializeField]
    private NewsInfo NewsInfo;

    [Header("Prefabs")]
    [SerializeField]
    private NewsItem NewsItemPrefab;

    private void Start()
    {
        OnBackClicked();

        // Episode numbers are strings parsed for sorting, so "10" sorts after "9". A value that
        // fails to parse sorts as 0, ahead of episode 1. GroupBy then keeps that sorted episode
        // order.
        var newspapers = _newspaperManager.CutsceneNewspapers.OrderBy(news =>
        {
            int episodeNo;
            int.TryParse(news.EpisodeNo, out episodeNo);
            return episodeNo;
        }).GroupBy(news => news.EpisodeNo).ToList();

        foreach (var episode in newspapers)
        {
            // Within an episode, items are created in ascending Order.
            var groupNewsPapers = episode.OrderBy(news => news.Order).ToArray();
            for (int i = 0; i < groupNewsPapers.Length; i++)
            {
                var newsItem = Instantiate(NewsItemPrefab, ListItemRect.content, false);
                newsItem.Init(groupNewsPapers[i], this);
            }
        }

        _badgeManager.ClearBadge("taskpopup.news");
    }

    public void OnNewsItemClicked(Newspaper news)
    {
        // The detail view is filled before the swap, so it never shows the previous newspaper.
        NewsInfo.SetData(news);
        ListItemRect.gameObject.SetActive(false);
        NewsInfo.gameObject.SetActive(true);
    }

    public void OnBackClicked()
    {
        ListItemRect.gameObject.SetActive(true);
        NewsInfo.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        OnBackClicked();
    }
}
