/*
 * Fills an inbox list with an optional cross-promotion item and, above a configured level, the
 * active community news items. If nothing was added it shows an empty placeholder.
 * IsCrossPromotionReady also computes the week number passed to the promotion item, so it must run
 * before that item is created.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class InboxFacebookNewsArea : MonoBehaviour
{
    [Inject]
    private CommunityNewsManager _communityNewsManager;

    [Inject]
    private GameConfigurationManager _configManager;
    
    [Inject]
    private MockScoreManager _scoreManager;

    [SerializeField]
    private InboxItemCommunityNews CommunityNewsPrefab;

    [SerializeField]
    private InboxItemMoreGames InboxItemMoreGamesPrefab;

    [SerializeField]
    private ScrollRect ScrollList;

    [SerializeField]
    private GameObject EmptyContainer;
    
    /// <summary>
    /// Set only by IsCrossPromotionReady; it counts weeks from a fixed start date, with the first
    /// week as 1.
    /// </summary>
    private int _weekNumber;

    private void Start()
    {
        if (IsCrossPromotionReady())
        {
            Instantiate(InboxItemMoreGamesPrefab, ScrollList.content).Init(_weekNumber);
        }

        // The minimum level defaults to 27 when the key is missing.
        if (_scoreManager.GetLevel() >= _configManager.GetIntConfiguration("CommunityNews.MinLevel", 27))
        {
            var communityNews = _communityNewsManager.GetActiveCommunityNews();
            foreach (var news in communityNews)
            {
                var newsObj = Instantiate(CommunityNewsPrefab, ScrollList.content);
                newsObj.Init(news);
            }
        }

        EmptyContainer.SetActive(ScrollList.content.childCount == 0);
    }
    
    private bool IsCrossPromotionReady()
    {
        var now = DateTime.Now;
        var firstDate = new DateTime(2018, 12, 3, 0, 0, 0, DateTimeKind.Utc);
        // Whole weeks elapsed plus one; e.g. 15 days after the start gives (int)(15/7)+1 = 3.
        _weekNumber = (int) ((now - firstDate).TotalDays / 7) + 1;
        var day = now.DayOfWeek;
        
        // Needs the configured level (default 25), a Monday to Wednesday, and an odd week number.
        // Week 3 gives 3 % 4 == 3 and passes; week 2 fails.
        return _scoreManager.GetLevel() >= _configManager.GetIntConfiguration("UnlockLevel.CrossPromotion", 25) && (day == DayOfWeek.Monday || day == DayOfWeek.Tuesday || day == DayOfWeek.Wednesday) && (_weekNumber % 4 == 1 || _weekNumber % 4 == 3);
    }
}
