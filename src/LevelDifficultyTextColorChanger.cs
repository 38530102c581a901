/*
 * Sets the TextMeshPro text colour to the one chosen for the active level difficulty, once the
 * level manager is active.
 */
#region

using TMPro;
using UnityEngine;
using Zenject;

#endregion

[RequireComponent(typeof(TextMeshProUGUI))]
public class LevelDifficultyTextColorChanger : MonoBehaviour
{
    [Inject]
    private Match3.LevelManager _levelManager;

    public TextMeshProUGUI text;
    public Color normalLevelColor;
    public Color hardLevelColor;
    public Color superHardLevelColor;

    /// <summary>
    /// Editor validation takes the text component and copies its present colour into
    /// normalLevelColor, so normal difficulty restores the colour the text was authored with.
    /// </summary>
    private void OnValidate()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            text = GetComponent<TextMeshProUGUI>();
            normalLevelColor = text.color;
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
        // Other difficulty values leave the colour as it is.
        var levelDifficulty = LevelDifficultyUtils.GetActiveLevelDifficulty();

        switch (levelDifficulty)
        {
            case Match3.LevelDifficultyType.NormalLevel:
                text.color = normalLevelColor;
                break;
            case Match3.LevelDifficultyType.HardLevel:
                text.color = hardLevelColor;
                break;
            case Match3.LevelDifficultyType.SuperHardLevel:
                text.color = superHardLevelColor;
                break;
            default:
                break;
        }
    }
}
