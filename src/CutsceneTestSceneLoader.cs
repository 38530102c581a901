/*
 * Keeps the curtain object shown while the injected managers load, then hides it once all seven
 * report ready. Start runs as a coroutine that polls IsManagersReady.
 */
using System.Collections;
using FluxCore.DataGenerator;
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CutsceneTestSceneLoader : MonoBehaviour
{
    [Inject] FluxCore.DataGenerator.DataManager _dataManager = null;
    [Inject] TimeManager _timeManager = null;
    [Inject] ItemDataManager _itemDataManager = null;
    [Inject] SkinInfoManager _skinInfoManager = null;
    [Inject] CutsceneManager _cutsceneManager = null;
    [Inject] ExtendedQuestManager _extendedQuestManager = null;
    [Inject] BadgeManager _badgeManager = null;

    public GameObject curtain;

    IEnumerator Start()
    {
        curtain.gameObject.SetActive(true);
        // WaitUntil checks the predicate once per frame, so the curtain stays up until every
        // manager is ready, and stays up if one never is.
        yield return new WaitUntil(IsManagersReady);
        curtain.gameObject.SetActive(false);
    }

    bool IsManagersReady()
    {
        // Because && short-circuits, a manager is only queried once every manager before it in
        // this chain reports ready.
        return _dataManager.IsReady() && 
            _cutsceneManager.IsReady() &&
            _timeManager.IsReady() &&
            _itemDataManager.IsReady() &&
            _extendedQuestManager.IsReady() &&
            _skinInfoManager.IsReady() && 
            _badgeManager.IsReady();
    }
}
