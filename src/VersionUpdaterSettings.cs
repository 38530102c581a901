/*
 * Gives the version updater the installed app version, the injected version patches, and the
 * version limits parsed from a Flux setting. When the updater reports a forced update or a failed
 * update, it loads a popup prefab from Resources and creates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using FluxCore;
using FluxCore.DataGenerator;

public class VersionUpdaterSettings : IVersionUpdaterSettings
{
    public const string FLUX_SETTINGS_VERSION_CHECK = "versionCheckGgl";

    /// <summary>
    /// Filled with all four patch bindings that ProjectInstaller limits to this class.
    /// </summary>
    [Inject] private List<VersionPatchBase> _versionPatches;

    [Inject] private FluxManager _fluxManager;

    /// <summary>
    /// Parsed from Application.version when the object is built; System.Version throws if that
    /// string is not in a format it accepts.
    /// </summary>
    private readonly Version _installedVersion = new Version(Application.version);

    public Version InstalledVersion => _installedVersion;
    public List<VersionPatchBase> VersionPatches => _versionPatches;

    public bool IsReady()
    {
        return _fluxManager.IsReady();
    }

    public VersionConstraints GetVersionConstraints()
    {
        // The Flux settings stored under versionCheckGgl are read as JSON; check IsReady first,
        // since the settings may not be available before then.
        return JsonUtility.FromJson<VersionConstraints>(_fluxManager.getSettings(FLUX_SETTINGS_VERSION_CHECK));
    }

    public void OnForceUpdate()
    {
        var updateResource = Resources.Load<GameObject>("StaticPopups/VersionUpdatePopup");
        // No reference is kept, so the popup instance manages itself from here on.
        UnityEngine.Object.Instantiate(updateResource);
    }

    public void OnUpdateFail()
    {
        var updateResource = Resources.Load<GameObject>("StaticPopups/VersionUpdaterFailedPopup");
        UnityEngine.Object.Instantiate(updateResource);
    }
}
