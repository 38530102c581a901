/*
 * Switches on exactly the assigned GameObject that matches the active level difficulty, and
 * switches the others off, once the level manager is active.
 */
#region

using UnityEngine;
using Zenject;

#endregion

public class LevelDifficultyGameObjectEnabler : MonoBehaviour
{
    [Inject]
    private Match3.LevelManager _levelManager;

    public GameObject normalLevelObj;
    public GameObject hardLevelObj;
    public GameObject superHardLevelObj;

    private void OnValidate()
    {
    }

    private void Start()
    {
        // Check runs only after the coroutine from WaitForActivation finishes, so the difficulty
        // is read once the level data is ready.
        StartCoroutine(
            _levelManager.WaitForActivation(() =>
            {
                Check();
            })
        );
    }

    private void Check()
    {
        // Unassigned slots are skipped; any difficulty other than these three switches off all
        // assigned objects.
        var levelDifficulty = LevelDifficultyUtils.GetActiveLevelDifficulty();

        if (normalLevelObj != null)
        {
            normalLevelObj.SetActive(levelDifficulty == Match3.LevelDifficultyType.NormalLevel);
        }

        if (hardLevelObj != null)
        {
            hardLevelObj.SetActive(levelDifficulty == Match3.LevelDifficultyType.HardLevel);
        }

        if (superHardLevelObj != null)
        {
            superHardLevelObj.SetActive(levelDifficulty == Match3.LevelDifficultyType.SuperHardLevel);
        }
    }
}
