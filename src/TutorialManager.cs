using com.calnero.managers;
using UnityEngine;

/// <summary>
/// Remembers which one-time tutorials the player has finished, kept in PlayerPrefs so a tutorial
/// is shown once per device.
/// </summary>
public sealed class TutorialManager : ZenjectBaseManager<TutorialManager>
{
    private const string KeyPrefix = "TUTORIAL_COMPLETE_";

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    public bool IsTutorialComplete(TutorialDataType type)
    {
        return PlayerPrefs.GetInt(KeyPrefix + type) == 1;
    }

    public void CompleteTutorial(TutorialDataType type)
    {
        PlayerPrefs.SetInt(KeyPrefix + type, 1);
    }
}
