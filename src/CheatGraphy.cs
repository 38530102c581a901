using Tayx.Graphy;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using com.calnero.managers.cheatManager;

public class CheatGraphy : BaseCheat
{
    // We sould call GraphyManager manually because it's a singleton and does not create itself automatically.
    private static bool _isEnabled;
    /// <summary>
    /// Static so the Graphy prefab is instantiated only once across cheat instances and scenes.
    /// </summary>
    private static bool _isCreated;

    public override void ApplyCheat()
    {
        var value = CheatArgumentHelper.GetBoolArgument(this, "Enabled");
        // A null argument or unchanged value does nothing, so the scene handler is never
        // subscribed twice.
        if (value.HasValue && value.Value != _isEnabled)
        {
            if (value.Value)
            {
                // The current scene is handled right away because activeSceneChanged only fires on
                // later scene changes.
                GraphyManager.Instance.Enable();

                // Changing threshold because our game does not run more than 60 fps, and unity does not fire the event after changing it in new scenes.
                OnActiveSceneChanged(new Scene(), SceneManager.GetActiveScene());
                SceneManager.activeSceneChanged += OnActiveSceneChanged;
            }
            else
            {
                GraphyManager.Instance.Disable();
                SceneManager.activeSceneChanged -= OnActiveSceneChanged;
            }

            _isEnabled = value.Value;
        }
    }

    public override void Prepare()
    {
        if (!_isCreated)
        {
            // Loaded from a Resources path, so the prefab must stay named "Graphy" under a
            // Resources folder.
            var graphy = Resources.Load<GraphyManager>("Graphy");
            UnityEngine.Object.Instantiate(graphy);
            _isCreated = true;
        }

        CheatArgumentHelper.SetBoolArgument(this, "Enabled", _isEnabled);
    }

    static void OnActiveSceneChanged(Scene previousActiveScene, Scene newActiveScene)
    {
        // Scenes other than these two keep whatever thresholds were set last.
        switch (newActiveScene.name)
        {
            case "Match3Scene":
                GraphyManager.Instance.GoodFPSThreshold = 60;
                GraphyManager.Instance.CautionFPSThreshold = 45;
                break;

            case "MainScene":
                GraphyManager.Instance.GoodFPSThreshold = 30;
                GraphyManager.Instance.CautionFPSThreshold = 25;
                break;
        }
    }
}
