/*
 * Works out the difficulty of the level in play from the level manager's master level list.
 */
#region

using System;
using Match3;
using UnityEngine.SceneManagement;

#endregion

public class LevelDifficultyUtils
{
    /// <summary>
    /// Random mode always counts as normal. Otherwise the level number comes from currentLevelNo
    /// when Match3Scene is the only or first loaded scene, and from MockScoreManager.GetLevel() in
    /// any other case. That number is capped at the master level count, so with 100 master levels,
    /// level 120 reports the difficulty of level 100.
    /// </summary>
    public static LevelDifficultyType GetActiveLevelDifficulty()
    {
        if (ServiceProvider.Instance.LevelManager.IsRandomMode())
            return LevelDifficultyType.NormalLevel;

        var masterLevelCount = ServiceProvider.Instance.LevelManager.GetLevelCount(LevelType.Master);

        // With one scene loaded, the active scene is checked; with several, the scene at index 0
        // decides.
        if (SceneManager.sceneCount == 1)
        {
            if (SceneManager.GetActiveScene().name == "Match3Scene")
            {
                return ServiceProvider.Instance.LevelManager.GetLevelDifficulty(Math.Min(ServiceProvider.Instance.LevelManager.currentLevelNo, masterLevelCount), LevelType.Master);
            }
            else
            {
                return ServiceProvider.Instance.LevelManager.GetLevelDifficulty(Math.Min(ServiceProvider.Instance.MockScoreManager.GetLevel(), masterLevelCount), LevelType.Master);
            }
        }

        if (SceneManager.GetSceneAt(0).name == "Match3Scene")
        {
            return ServiceProvider.Instance.LevelManager.GetLevelDifficulty(Math.Min(ServiceProvider.Instance.LevelManager.currentLevelNo, masterLevelCount), LevelType.Master);
        }

        return ServiceProvider.Instance.LevelManager.GetLevelDifficulty(Math.Min(ServiceProvider.Instance.MockScoreManager.GetLevel(), masterLevelCount), LevelType.Master);
    }
}
