/*
 * Test play button. It shows the mock score manager's current level, and StartLevel opens the
 * level entry popup if that level is within the QA level count, or a no-level popup otherwise.
 */
using Match3;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LevelTestPlayButton : MonoBehaviour
{
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private LevelManager _levelManager;
    [Inject]
    private MockScoreManager _mockScoreManager;
    public Text levelNoText;
    
    
    
    private void Start()
    {
        levelNoText.text = _mockScoreManager.GetLevel().ToString();
       
    }

    public void StartLevel()
    {
        int lastBuiltinLevelIndex = _levelManager.GetLevelCount(LevelType.QA );
        int currentLevelIndex = _mockScoreManager.GetLevel();

        // The comparison is inclusive: with 20 QA levels, level 20 opens the entry popup and level
        // 21 shows NoLevelPopup.
        if (currentLevelIndex <= lastBuiltinLevelIndex)
        {            
            _popupManager.Show<LevelEnterPopup>().Init(false);
        }
        else
        {
            _popupManager.Show<NoLevelPopup>();
       
        }

    }




}
