/*
 * Sets the Image's sprite to the one chosen for the active level difficulty, once the level
 * manager is active.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using Zenject;

#endregion

[RequireComponent(typeof(Image))]
public class LevelDifficultyImageChanger : MonoBehaviour
{
    [Inject]
    private Match3.LevelManager _levelManager;

    public Image image;
    public Sprite normalLevelSprite;
    public Sprite hardLevelSprite;
    public Sprite superHardLevelSprite;

    /// <summary>
    /// Runs in the editor whenever the component is changed. It stores the Image and copies its
    /// current sprite into normalLevelSprite, so the normal sprite always follows what the Image
    /// shows at edit time.
    /// </summary>
    private void OnValidate()
    {
        if (GetComponent<Image>())
        {
            image = GetComponent<Image>();
            normalLevelSprite = image.sprite;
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
        // For any other difficulty value the sprite is left unchanged.
        var levelDifficulty = LevelDifficultyUtils.GetActiveLevelDifficulty();

        switch (levelDifficulty)
        {
            case Match3.LevelDifficultyType.NormalLevel:
                image.sprite = normalLevelSprite;
                break;
            case Match3.LevelDifficultyType.HardLevel:
                image.sprite = hardLevelSprite;
                break;
            case Match3.LevelDifficultyType.SuperHardLevel:
                image.sprite = superHardLevelSprite;
                break;
            default:
                break;
        }
    }
}
