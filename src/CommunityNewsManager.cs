using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using UnityEngine;

/// <summary>
/// The community news posts the player has not deleted, and which of them were opened. Both
/// records are kept in PlayerPrefs by post id.
/// </summary>
public class CommunityNewsManager : ZenjectBaseManager<CommunityNewsManager>
{
    private const string SeenKey = "CommunityNews.Seen.";
    private const string DeletedKey = "CommunityNews.Deleted.";

    private CommunityNewsCollection _collection;

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<CommunityNewsCollection>("CommunityNews", collection => _collection = collection);
        yield return WaitForAssets();
        SetManagerReady();
    }

    public List<CommunityNews> GetActiveCommunityNews()
    {
        return _collection.CommunityNews.FindAll(news => !PlayerPrefs.HasKey(DeletedKey + news.Id));
    }

    public void SetNewsSeen(int id)
    {
        PlayerPrefs.SetInt(SeenKey + id, 1);
    }

    public void DeleteNews(int id)
    {
        PlayerPrefs.SetInt(DeletedKey + id, 1);
    }
}
