/*
 * Recolours the UI Outline effect to the colour chosen for the active level difficulty, once the
 * level manager is active.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using Zenject;

#endregion

[RequireComponent(typeof(Outline))]
public class LevelDifficultyOutlineColorChanger : MonoBehaviour
{
    [Inject]
    private Match3.LevelManager _levelManager;

    public Outline outline;
    public Color normalLevelColor;
    public Color hardLevelColor;
    public Color superHardLevelColor;

    /// <summary>
    /// Each editor validation re-reads the Outline and copies its current effect colour into
    /// normalLevelColor, so a different normal colour typed in the inspector is replaced.
    /// </summary>
    private void OnValidate()
    {
        if (GetComponent<Outline>())
        {
            outline = GetComponent<Outline>();
            normalLevelColor = outline.effectColor;
        }
    }

        private void Start()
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
        // A difficulty outside the three cases keeps whatever colour the outline already has.
        var levelDifficulty = LevelDifficultyUtils.GetActiveLevelDifficulty();

        switch (levelDifficulty)
        {
            case Match3.LevelDifficultyType.NormalLevel:
                outline.effectColor = normalLevelColor;
                break;
            case Match3.LevelDifficultyType.HardLevel:
                outline.effectColor = hardLevelColor;
                break;
            case Match3.LevelDifficultyType.SuperHardLevel:
                outline.effectColor = superHardLevelColor;
                break;
            default:
                break;
        }
    }
}
