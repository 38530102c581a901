/*
 * Popup with two buttons: Ok only closes it, and Play closes it and then opens LivesPopup when no
 * life is left, or LevelEnterPopup started with false otherwise.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using Match3;

public class NoLevelPopup : BasePopup
{
    [Inject]
    private LifeManager _lifeManager;
    [Inject]
    private PopupManager _popupManager;

    public Button OkButton;
    public Button PlayButton;



    void Start()
    {
        OkButton.onClick.AddListener(() => { _popupManager.Hide<NoLevelPopup>(); });
        PlayButton.onClick.AddListener(delegate
        {
            _popupManager.Hide<NoLevelPopup>();

            if (!_lifeManager.HasLife())
            {
                _popupManager.Show<LivesPopup>();
            }
            else
            {
                _popupManager.Show<LevelEnterPopup>().Init(false);
            }
        });
    }
}
