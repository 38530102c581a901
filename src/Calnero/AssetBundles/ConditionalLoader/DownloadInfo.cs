namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// What a download is about to fetch, handed to the confirmation before it starts.
    /// </summary>
    public class DownloadInfo
    {
        public readonly string BundleName;

        public DownloadInfo(string bundleName)
        {
            BundleName = bundleName;
        }
    }
}
