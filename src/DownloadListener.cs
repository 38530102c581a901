/*
 * Opens the downloading popup whenever an asset bundle status signal reports the download queue
 * running, unless that popup is already open. The subscription lasts from Initialize to Dispose.
 */
using Calnero.AssetBundles.ConditionalLoader;
using UnityEngine;
using Zenject;

public class DownloadListener : IInitializable, System.IDisposable
{
    [Inject]
    private SignalBus _signalBus;

    [Inject]
    private PopupManager _popupManager;    
    
    public void Initialize()
    {
        _signalBus.Subscribe<AssetBundleManager.StatusInfo>(OnBundleStatusChanged);
    }

    public void Dispose()
    {
        _signalBus.TryUnsubscribe<AssetBundleManager.StatusInfo>(OnBundleStatusChanged);
    }

    private void OnBundleStatusChanged(AssetBundleManager.StatusInfo data)
    {
        if (!data.IsDownloadQueueRunning) return;
        if (_popupManager.IsOpen<DownloadingPopup>()) return;
        _popupManager.Show<DownloadingPopup>();
    }
}
