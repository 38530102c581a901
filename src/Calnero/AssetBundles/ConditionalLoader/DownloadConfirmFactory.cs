using Zenject;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// Makes the confirmation asked before each download.
    /// </summary>
    public class DownloadConfirmFactory : PlaceholderFactory<DownloadInfo, IDownloadConfirm>
    {
    }
}
