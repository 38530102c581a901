/*
 * Swaps the TextMeshPro font material for the one chosen for the active level difficulty, once the
 * level manager is active.
 */
#region

using TMPro;
using UnityEngine;
using Zenject;

#endregion

[RequireComponent(typeof(TextMeshProUGUI))]
public class LevelDifficultyTextMeshOutlineChanger : MonoBehaviour
{
    [Inject]
    private Match3.LevelManager _levelManager;

    /// <summary>
    /// There is no OnValidate here, so this reference and all three materials must be assigned by
    /// hand.
    /// </summary>
    public TextMeshProUGUI outline;
    public Material normalLevelMaterial;
    public Material hardLevelMaterial;
    public Material superHardLevelMaterial;

    void Start()
    {
        StartCoroutine(
            _levelManager.WaitForActivation(() =>
            {
                Check();
            })
        );
    }

    private void Check()
    {
        var levelDifficulty = LevelDifficultyUtils.GetActiveLevelDifficulty();

        switch (levelDifficulty)
        {
            case Match3.LevelDifficultyType.NormalLevel:
                // fontSharedMaterial assigns a material shared with other texts rather than a
                // per-text copy.
                outline.fontSharedMaterial = normalLevelMaterial;
                break;
            case Match3.LevelDifficultyType.HardLevel:
                outline.fontSharedMaterial = hardLevelMaterial;
                break;
            case Match3.LevelDifficultyType.SuperHardLevel:
                outline.fontSharedMaterial = superHardLevelMaterial;
                break;
            default:
                break;
        }
    }
}
