/*
 * Popup that hides the HUD except the top while open and lets the user go to the tasks tab or
 * start a level.
 */
#region

using Match3;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

#endregion

/// <summary>
/// Instead of getting the hat, you can play the level
/// </summary>
public class NoStarPopup : BasePopup
{
    [Inject]
    private LifeManager _lifeManager;

    [Inject]
    private SignalBus _signalBus;

    [Inject]
    private MockScoreManager _mockScoreManager;

    [Inject]
    private LevelManager _levelManager;

    [SerializeField]
    private Button PlayButton;

    [SerializeField]
    private Button CloseButton;

    private void Start()
    {
        CloseButton.onClick.AddListener(Close);
        PlayButton.onClick.AddListener(Play);

        // The key "NoHatPopup" is also used in OnClose, so showing everything there releases this
        // lock.
        _signalBus.Fire(new HudDisplaySignal("NoHatPopup")
        {
            ShowAll = false,
            ShowTop = true
        });
    }

    private void Close()
    {
        PopupManager.Hide<NoStarPopup>();

        PopupManager.Show<TasksPopup>(
            new TasksPopupData("TasksTab", null, null, null)
        );
    }

    /// <summary>
    /// Checks run in order: a stored level beyond the master level count opens NoLevelPopup before
    /// lives are checked. For example, with 50 master levels and a stored level of 51, NoLevelPopup
    /// opens even with lives left.
    /// </summary>
    private void Play()
    {
        PopupManager.Hide<NoStarPopup>();

        if (_mockScoreManager.GetLevel() > _levelManager.GetLevelCount(LevelType.Master))
        {
            PopupManager.Show<NoLevelPopup>();
        }
        else if (!_lifeManager.HasLife())
        {
            PopupManager.Show<LivesPopup>().Init(true);
        }
        else
        {
            PopupManager.Show<LevelEnterPopup>().Init(false);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        _signalBus.Fire(new HudDisplaySignal("NoHatPopup")
        {
            ShowAll = true
        });
    }
}
