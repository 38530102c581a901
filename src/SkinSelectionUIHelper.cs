/*
 * Starts skin selection. Each start call hides the HUD except its top-left part, creates the
 * selection UI under the main canvas on first use, and hands it the skin controller data.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class SkinSelectionUIHelper : MonoBehaviour
{
    [Inject]
    private  SkinSelectionHelper _skinSelectionHelper;
    [Inject(Id="MainUI")]
    private Canvas _uiCanvas;
    [Inject]
    private SignalBus _signalBus;

    private SkinSelectionUIController _uiController;
    public void StartSkinSelection(MapItemSkinController skinController)
    {
        HideHud();
        CreateOrSetController();
        _uiController.SetData(skinController);
    }

    public void StartSkinSetSelection(List<MapItemSkinController> skinControllerList, SkinSetData skinSetData)
    {
        HideHud();
        CreateOrSetController();
        _uiController.SetData(skinControllerList,skinSetData);
    }
    public void UpdateSkinSelection(MapItemSkinController skinController)
    {
        // Does nothing until a start call has created the controller.
        if(_uiController)
        _uiController.UpdateSkinController(skinController);
    }

    void HideHud()
    {
        _signalBus.Fire(new HudDisplaySignal("SkinSelectionUIController")
        {
            ShowAll = false,
            ShowTopLeft = true
        });
    }
    void CreateOrSetController()
    {
        // After the first creation the same instance is reused, so EnterSelection runs only once.
        if (_uiController!=null)
        {
            return;
        }
         // The field briefly holds the prefab asset before it is replaced by the instance.
         _uiController= Resources.Load<SkinSelectionUIController>("Prefabs/MapUI/SkinSelectionUI");

        _uiController = Instantiate(_uiController, _uiCanvas.transform);
        _skinSelectionHelper.EnterSelection();
    }

    internal void OnCancelButtonClick()
    {
        _uiController.OnCancelButtonClick();
    }
}
