/*
 * Popup that hides the HUD and the characters named by Data.Name while it is open, and closes on
 * any click.
 */
#region

using UnityEngine.EventSystems;
using Zenject;

#endregion

public class StarInfoPopup : BasePopup, IPointerClickHandler
{
    [Inject]
    private SignalBus _signalBus;

    [Inject]
    private CharacterManager _characterManager;

    private void Start()
    {
        _signalBus.Fire(HudDisplaySignal.CreateHideAll("StarInfoPopup"));
        _characterManager.HideCharacters(Data.Name);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PopupManager.Hide<StarInfoPopup>();
    }

    /// <summary>
    /// Restores the characters and the HUD that Start hid, using the same name and key.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        _characterManager.ShowCharacters(Data.Name);
        _signalBus.Fire(HudDisplaySignal.CreateShowAll("StarInfoPopup"));
    }
}
