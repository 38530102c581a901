/*
 * Loads per-area newspaper sprite atlases from asset bundles and serves article sprites from them
 * by atlas name. Once the quest manager and asset loader are ready, it loads the active area's
 * atlas and subscribes to area and scene changes. Each area change loads that area's atlas, and
 * leaving the main scene unloads and forgets every loaded atlas. Atlases are keyed by the atlas
 * prefix plus the area number, and only bundles already cached are loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.calnero.core.assetloader;
using com.calnero.managers;
using com.calnero.quests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using Zenject;

public class NewspaperAtlasListener : MonoBehaviour, IDisposable
{
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private NewspaperManager _newspaperManager;
    [Inject] private IAssetLoader _assetLoader;
    [Inject] private AreaDataManager _areaDataManager;

    /// <summary>
    /// Set true only in the test scene branch of Start.
    /// </summary>
    public bool IsAllAreaLoaded =false;
    /// <summary>
    /// Keys have the form NewspaperAtlas_ plus the area number, so a newspaper's AtlasName must
    /// match that form to find its sprite.
    /// </summary>
    public Dictionary<string, SpriteAtlas> AtlasCollection = new Dictionary<string, SpriteAtlas>();

    private const string BundleName = "news_area_";
    private const string AtlasName = "NewspaperAtlas_";
    
    private IEnumerator Start()
    {
        yield return new WaitUntil(() => _extendedQuestManager.IsReady() && _assetLoader.IsReady());

        // The test scene loads every area's atlas up to the highest area number and subscribes to
        // no events.
        if (SceneManager.GetActiveScene().name == "CutsceneTestScene")
        {
            IsAllAreaLoaded = true;
            GetPreviousAtlas(true);
            yield break;
        }

        _extendedQuestManager.OnActiveAreaChanged += OnActiveAreaChanged;
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        
        LoadAtlas(_extendedQuestManager.ActiveAreaNo);
    }

    public void GetPreviousAtlas(bool allArea = false)
    {
        var activeArea = allArea ? _areaDataManager.GetAreaList().OrderByDescending(area => area.areaNo).First().areaNo + 1 : _extendedQuestManager.ActiveAreaNo;
        // Starts at 1 and stops before the active area, which Start loads itself; with allArea it
        // goes on through the highest area.
        for (var i = 1; i < activeArea; i++)
        {
            LoadAtlas(i);
        }
    }

    /// <summary>
    /// Returns null while the newspaper's atlas has not been loaded.
    /// </summary>
    public Sprite GetSprite(Newspaper newspaper)
    {
        if(AtlasCollection.ContainsKey(newspaper.AtlasName))
        {
            return AtlasCollection[newspaper.AtlasName].GetSprite(newspaper.SpriteName);
        }

        return null;
    }
    
    /// <summary>
    /// Builds a runtime newspaper through the manager's factory first, so the lookup uses the
    /// factory's atlas and sprite names.
    /// </summary>
    public Sprite GetSprite(NewspaperData newspaper)
    {
        return GetSprite(_newspaperManager.CreateNewspaperFromData(newspaper));
    }

    /// <summary>
    /// For a bundle that is not cached, nothing is loaded and the atlas stays absent; the loaded
    /// atlas is added later, in the loader's callback.
    /// </summary>
    private void LoadAtlas(int areaNo)
    {
        if(_assetLoader.IsBundleCached(BundleName + areaNo))
            _assetLoader.LoadAsset<SpriteAtlas>(BundleName + areaNo, AtlasName + areaNo, atlas =>
            {
                AddAtlas(areaNo, atlas);
            });
    }

    /// <summary>
    /// Guards against repeat loads of the same area, such as an area change back to an area that is
    /// already loaded.
    /// </summary>
    private void AddAtlas(int areaNo, SpriteAtlas atlas)
    {
        if(!AtlasCollection.ContainsKey(AtlasName + areaNo))
            AtlasCollection.Add(AtlasName + areaNo, atlas);
    }

    private void OnActiveAreaChanged(int areaNo, ActiveQuest quest)
    {
        LoadAtlas(areaNo);
    }

    private void OnActiveSceneChanged(Scene prev, Scene next)
    {
        if (prev.name == "MainScene")
        {
            ClearAtlas();
        }
    }

    /// <summary>
    /// Each atlas is unloaded through Resources before the dictionary is emptied, so later lookups
    /// return null until areas load again.
    /// </summary>
    private void ClearAtlas()
    {
        foreach (var atlas in AtlasCollection.Values)
        {
            Resources.UnloadAsset(atlas);
        }
        
        AtlasCollection.Clear();
    }

    #region Dispose
    public void Dispose()
    {
        _extendedQuestManager.OnActiveAreaChanged -= OnActiveAreaChanged;
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
        ClearAtlas();
    }
    #endregion
}
