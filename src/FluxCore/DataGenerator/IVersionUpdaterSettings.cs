using System;
using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// What VersionUpdater needs from the game: the installed version, the patches, the server's
    /// constraints and the popups for a forced update or a failed patch.
    /// </summary>
    public interface IVersionUpdaterSettings
    {
        Version InstalledVersion { get; }
        List<VersionPatchBase> VersionPatches { get; }
        bool IsReady();
        VersionConstraints GetVersionConstraints();
        void OnForceUpdate();
        void OnUpdateFail();
    }
}
