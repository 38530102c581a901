/*
 * Hooks two conflict events in Start and queues a popup for each through a coroutine that polls
 * CanShowConflict every frame. A data conflict shows the local/remote selection popup with the
 * caller's callback. An app-uid conflict stops data sending if the data manager is ready and logs
 * both ids. Later, once a popup can be shown, it deletes the stored user id and asks for a
 * restart. Other components pause the popups by name through string locks.
 */
using FluxCore;
using FluxCore.DataGenerator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Defers data and app-uid conflict popups until popups are ready, the scene is PreLoader or
/// MainScene, and no lock is held.
/// </summary>
public class OfflineConflictResolver : MonoBehaviour
{
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private FluxManager _fluxManager;
    [Inject]
    private DataManager _dataManager;

    //Conflict shouldn't shown during these locks
    private readonly List<string> _locks = new List<string>();
    private readonly List<string> _allowedScenes = new List<string>()
    {
        "PreLoader",
        "MainScene"
    };

    private void Start()
    {
        _fluxManager.OnFluxAppuidConflict += OnAppUidConflict;
        DataManager.DataSelectionFunction += OnDataConflict;
    }

    /// <summary>
    /// Duplicates are kept, so a key locked twice needs two Unlock calls. Unlock removes one
    /// occurrence and ignores a key that is absent.
    /// </summary>
    public void Lock(string key)
    {
        _locks.Add(key);
    }

    public void Unlock(string key)
    {
        _locks.Remove(key);
    }

    private void OnDataConflict(Dictionary<string, SerializableData> localData, Dictionary<string, SerializableData> remoteData, Action<bool> callback)
    {
        StartCoroutine(WaitScene(() =>
        {
            _popupManager.Show<LoadDataSelectionPopup>(new LoadDataSelectionPopupData(localData,remoteData, callback));
        }));
    }

    private void OnAppUidConflict(string onlineId)
    {
        if(_dataManager.IsReady())
            _dataManager.enableSendData = false;

        string id =_fluxManager.HasLocalAPPUID()
                ? _fluxManager.GetLocalAPPUID()
                : "no id found";
        LogManager.sendLogErrorEvent("OnAppUidConflict. Online Id: " + onlineId + ", Local Id: " + id, LogPriority.MAXIMUM);

        StartCoroutine(WaitScene(() =>
        {
            // The stored id is deleted only when the popup can actually show, not at the moment
            // the conflict is reported.
            PlayerPrefs.DeleteKey("FluxAppUserID");
            _popupManager.Show<ConfirmationPopup>(new ConfirmationPopupData(
                "ui.popup.confirmation.appuid.conflict.restart.title"
                , "ui.popup.confirmation.appuid.conflict.restart.definition",
                null, QuitHelper.QuitGame, "ui.popup.confirmation.appuid.conflict.button.ok"));
        }));
    }
    IEnumerator WaitScene(Action callback)
    {
        yield return new WaitUntil(CanShowConflict);
        callback();
    }

    private bool CanShowConflict()
    {
        return _popupManager.IsReady() && _allowedScenes.Contains(SceneManager.GetActiveScene().name) && _locks.Count == 0;
    }
}
