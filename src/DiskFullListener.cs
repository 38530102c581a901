/*
 * Watches storage. At start it tries to reserve a buffer file; if that fails, it turns off JSON
 * writes and raises the disk-full popup. A change in the reported block count raises the popup,
 * and in some cases also turns off writes and local sync. Each scene change retries the
 * reservation until a popup has fired. The static DiskFullPopup.IsFired flag is shared by all
 * three paths, so only the first error is shown. Dispose removes the static event handlers that
 * Start adds.
 */
using System;
using Calnero.AssetBundles.ConditionalLoader;
using UnityEngine;
using Zenject;
using FluxCore.DataGenerator;
using UnityEngine.SceneManagement;

public class DiskFullListener : MonoBehaviour, IDisposable
{
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private DataManager _dataManager;

    public void Start()
    {
        if (!DiskUtils.AllocateBufferFile())
        {
            Debug.LogError("Buffer file cannot allocated");
            JsonSupport.EnableWrite = false;
            ShowErrorPopup(DiskFullPopupData.Type.AllocationError);
        }

        DiskUtils.OnNumberOfBlockChanged += DiskUtilsOnOnNumberOfBlockChanged;
        SceneManager.activeSceneChanged += SceneManagerOnActiveSceneChanged;
    }


    public void Dispose()
    {
        DiskUtils.OnNumberOfBlockChanged -= DiskUtilsOnOnNumberOfBlockChanged;
        SceneManager.activeSceneChanged -= SceneManagerOnActiveSceneChanged;
    }

    private void DiskUtilsOnOnNumberOfBlockChanged(int numberOfBlock)
    {
        // A count equal to the full BlockCount is ignored; any other count shows the popup below.
        if (numberOfBlock == DiskUtils.BlockCount)
            return;

        // For example, 40 of 100 blocks gives 0.4, which is at or below .5, so sync and writes are
        // turned off at end of frame; 70 of 100 gives 0.7 and only shows the popup.
        var blockUsedPercent = (float) numberOfBlock / DiskUtils.BlockCount;

        if (blockUsedPercent <= .5f)
        {
            this.CallEndOfFrame(() =>
            {
                _dataManager.ForceDisableLocalSync = true;
                JsonSupport.EnableWrite = false;
            });
        }

        ShowErrorPopup(DiskFullPopupData.Type.BufferUsed);
    }

    private void SceneManagerOnActiveSceneChanged(Scene oldScene, Scene newScene)
    {
        // Once a popup has fired, scene changes stop retrying the allocation.
        if (DiskFullPopup.IsFired)
        {
            return;
        }

        if (DiskUtils.AllocateBufferFile())
        {
            return;
        }

        Debug.LogError("Buffer file cannot allocated on scene change");
        _dataManager.ForceDisableLocalSync = true;
        JsonSupport.EnableWrite = false;
        ShowErrorPopup(DiskFullPopupData.Type.AllocationError);
    }

    private void ShowErrorPopup (DiskFullPopupData.Type errorType)
    {
        if (DiskFullPopup.IsFired)
        {
            return;
        }

        // Set before the deferred show, so a second error raised in the same frame returns early
        // above.
        DiskFullPopup.IsFired = true;
        this.CallAfterNFrame(1, () =>
        {
            _popupManager.UpdatePopupCanvas(true);
            _popupManager.Show<DiskFullPopup>(new DiskFullPopupData(errorType));
        });
    }
}
