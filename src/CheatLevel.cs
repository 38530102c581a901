/*
 * Sets the player level through MockScoreManager, then refreshes the HUD level and the booster
 * unlocks when those objects exist.
 */
using Zenject;
using com.calnero.managers.cheatManager;
using UnityEngine;

public class CheatLevel : BaseCheat
{
    [Inject] private MockScoreManager _mockScoreManager;
    /// <summary>
    /// Optional injection leaves this null where no HudController is bound, and ApplyCheat checks
    /// for that.
    /// </summary>
    [Inject(Optional = true)] private HudController _hudController;

    public override void Prepare()
    {
        CheatArgumentHelper.SetIntArgument(this, "LevelSet", _mockScoreManager.GetLevel());
    }

    public override void ApplyCheat()
    {
        var level = CheatArgumentHelper.GetIntArgument(this, "LevelSet");
        if (level.HasValue)
        {
            _mockScoreManager.SetLevelCheat(level.Value);
            if (_hudController != null)
            {
                var hud = _hudController.GetComponent<Hud>();
                if (hud != null)
                {
                    hud.RefreshLevel();
                }
            }

            // Change booster unlocks.
            GameObject mainObject = GameObject.Find("MainObject");
            if (mainObject != null)
            {
                mainObject.GetComponent<MainSceneLoader>().CheckBoosterUnlocks();
            }
        }
    }
}
