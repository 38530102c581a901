/*
 * Answers every download confirmation with yes at once, logging the bundle name first.
 */
using System;
using UnityEngine;

namespace Calnero.AssetBundles.ConditionalLoader
{
    /// <summary>
    /// Lets every download start without asking the player.
    /// </summary>
    public class DownloadConfirmAlways : IDownloadConfirm
    {
        private readonly DownloadInfo _info;

        public DownloadConfirmAlways(DownloadInfo info)
        {
            _info = info;
        }

        public void Confirm(Action<bool> onAnswer)
        {
            Debug.Log("Download confirmed: " + _info.BundleName);
            // The answer comes inside the Confirm call, so the bundle manager's wait for it is
            // already over when it begins.
            onAnswer(true);
        }
    }
}
