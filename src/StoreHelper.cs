using FluxCore;
using UnityEngine;

/// <summary>
/// Opens the game's page in the store of the platform the game was built for.
/// </summary>
public static class StoreHelper
{
    public static void OpenStoreLink(FluxManager fluxManager)
    {
        if (fluxManager.developmentPlatform == DevelopmentPlatform.IOS)
            Application.OpenURL("itms-apps://itunes.apple.com/app/" + Application.identifier);
        else
            Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
