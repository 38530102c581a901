using System;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// Asks whether a download may start; the answer comes through the callback.
    /// </summary>
    public interface IDownloadConfirm
    {
        void Confirm(Action<bool> onAnswer);
    }
}
