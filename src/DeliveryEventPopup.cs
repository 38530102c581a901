/*
 * Opens the delivery event popup, hiding the HUD and characters while it is up and restoring both
 * in OnClose. The play button closes the popup first, then routes by checking in order: no level
 * left, then no lives, otherwise the level entry popup.
 */
using UnityEngine;
using Zenject;
using Match3;
using com.calnero.managers.inventoryManager;

public class DeliveryEventPopup : BasePopup
{
    [Inject] private WeeklyEventManager _weeklyEventManager;
    [Inject] private InventoryManager _inventoryManager;
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private LevelManager _levelManager;
    [Inject] private PopupManager _popupManager;
    [Inject] private LifeManager _lifeManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private CharacterManager _characterManager;

    public DeliveryEventArea eventArea;

    protected void Start()
    {
        // The same name is passed to the show signal in OnClose, pairing the hide with its undo.
        _signalBus.Fire(HudDisplaySignal.CreateHideAll("DeliveryEventPopup"));

        _characterManager.HideCharacters(Data.Name);
        eventArea.SetView(false);

        LogManager.LogAction(200506);
    }

    public void OnPlayButtonClick()
    {
        LogManager.LogAction(200507);

        OnCloseButtonClick();

        // For example, with 500 master levels a player at level 501 gets NoLevelPopup before lives
        // are checked.
        if (_mockScoreManager.GetLevel() > _levelManager.GetLevelCount(LevelType.Master))
        {
            _popupManager.Show<NoLevelPopup>();
        }
        else
        {
            if (!_lifeManager.HasLife())
            {
                _popupManager.Show<LivesPopup>();
            }
            else
            {
                _popupManager.Show<LevelEnterPopup>().Init(false);
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        _characterManager.ShowCharacters(Data.Name);

        _signalBus.Fire(HudDisplaySignal.CreateShowAll("DeliveryEventPopup"));
    }

    public void OnCloseButtonClick()
    {
        PopupManager.Hide<DeliveryEventPopup>();
    }
}
