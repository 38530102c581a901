/*
 * Waits until the injected item data, asset bundle and area data managers report ready, then has
 * the area loader load every area the area data manager lists.
 */
using System;
using com.calnero.managers;
using com.calnero.puzzlecafe;
using Firebase.Analytics;
using Calnero.AssetBundles.ConditionalLoader;
using Object = System.Object;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using DG.Tweening;
using Debug = UnityEngine.Debug;

public class CutsceneEditorSceneLoader : MonoBehaviour
{
    [Inject]
    private ItemDataManager _itemDataManager;
    
    [Inject]
    private AreaLoader _areaLoader;
    
    [Inject]
    private AreaDataManager _areaDataManager;
    
    [Inject]
    private CharacterInfoManager _characterInfoManager;
    
    [Inject]
    private AssetBundleManager _assetBundleManager;
    
    [Inject]
    private DialogManager _dialogManager;
    
    /// <summary>
    /// Unity runs this as a coroutine, so the wait spans frames without blocking.
    /// </summary>
    private IEnumerator Start()
    {
        // WaitUntil re-checks the predicate once per frame.
        yield return new WaitUntil(IsManagersReady);
        
        foreach (var area in _areaDataManager.GetAreaList()) _areaLoader.LoadArea(area);
    }

    /// <summary>
    /// The &amp;&amp; chain stops at the first manager that is not ready.
    /// </summary>
    private bool IsManagersReady()
    {
        return _itemDataManager.IsReady()
               && _assetBundleManager.IsReady()
               && _areaDataManager.IsReady();
    }
}
