using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The skin selection panel: holds the item (or item set) being chosen for and shows its skins in
/// turn (Next). Confirm keeps the skin shown for every item; Cancel leaves them as they were. Either
/// way the selection ends and the panel closes, so the next selection opens a new panel.
/// </summary>
public class SkinSelectionUIController : MonoBehaviour
{
    /// <summary>
    /// Every skinned item comes in this many skins.
    /// </summary>
    private const int SkinCount = 3;

    [Inject] private SkinSelectionHelper _skinSelectionHelper;
    [Inject] private SkinInfoManager _skinInfoManager;
    [Inject] private SignalBus _signalBus;

    [SerializeField] private Button NextButton;
    [SerializeField] private Button ConfirmButton;

    private List<MapItemSkinController> _skinControllers = new List<MapItemSkinController>();
    private SkinSetData _skinSetData;
    private int _skinIndex;

    private void Start()
    {
        NextButton.onClick.AddListener(OnNextButtonClick);
        ConfirmButton.onClick.AddListener(OnConfirmButtonClick);
    }

    public void SetData(MapItemSkinController skinController)
    {
        _skinControllers = new List<MapItemSkinController> { skinController };
        _skinSetData = null;
    }

    public void SetData(List<MapItemSkinController> skinControllers, SkinSetData skinSetData)
    {
        _skinControllers = skinControllers;
        _skinSetData = skinSetData;
    }

    /// <summary>
    /// Replaces the first controller, the one the single-item selection shows.
    /// </summary>
    public void UpdateSkinController(MapItemSkinController skinController)
    {
        _skinControllers[0] = skinController;
    }

    private void OnNextButtonClick()
    {
        _skinIndex = (_skinIndex + 1) % SkinCount;
        foreach (var skinController in _skinControllers)
            skinController.GetComponent<MapItemVisualController>().SetSkinData(_skinIndex);
    }

    private void OnConfirmButtonClick()
    {
        foreach (var skinController in _skinControllers)
        {
            int itemId = skinController.GetComponent<MapItemBase>().ItemId;
            _skinInfoManager.UnlockSkin(itemId, _skinIndex);
            _skinInfoManager.SetSkinSelected(itemId, _skinIndex);
            skinController.GetComponent<MapItemVisualController>().SetSkin(_skinIndex, false);
        }
        Close();
    }

    public void OnCancelButtonClick()
    {
        Close();
    }

    private void Close()
    {
        _signalBus.Fire(new HudDisplaySignal("SkinSelectionUIController") { ShowAll = true });
        _skinSelectionHelper.ExitSelection();
        Destroy(gameObject);
    }
}
