using Calnero.AssetBundles.ConditionalLoader;
using Zenject;

/// <summary>
/// Shown while asset bundles download, so the player knows why the game waits; it closes
/// itself when the download queue has stopped.
/// </summary>
public class DownloadingPopup : BasePopup
{
    [Inject] private SignalBus _signalBus;

    private void Start()
    {
        _signalBus.Subscribe<AssetBundleManager.StatusInfo>(OnBundleStatusChanged);
    }

    private void OnBundleStatusChanged(AssetBundleManager.StatusInfo status)
    {
        if (!status.IsDownloadQueueRunning)
            PopupManager.Hide<DownloadingPopup>();
    }

    public override void OnClose()
    {
        base.OnClose();
        _signalBus.TryUnsubscribe<AssetBundleManager.StatusInfo>(OnBundleStatusChanged);
    }
}
