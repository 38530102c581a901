/*
 * Applies a skin choice to one map item. ProcessCommandData resolves the item and its visual and
 * skin controllers, which every execution path then uses. Normal execution copies the selected
 * skin of a reference item when that item has an unlocked skin. Otherwise it shows skin 0, opens
 * the selection UI and completes on the next SkinSelectionSignal. The instant and startup paths
 * apply the stored selection, repairing a missing one to skin 0.
 */
using FluxCore;
using UnityEngine;
using Zenject;

public class StartSkinSelection : CutsceneCommand, IExecuteOnStartup, INotSkipableCommand
{
    [Inject] SkinSelectionUIHelper _skinSelectionUiHelper;
    [Inject] private SignalBus _signalBus;
    [Inject] private SkinInfoManager _skinInfoManager;
    [Inject] private AreaLoader _areaLoader;
    [Inject] private ItemDataManager _itemDataManager;
    [Inject] private AreaDataManager _areaDataManager;
    private ItemData _itemData;

    MapItemSkinController _skinController;
    MapItemVisualController _visualController;

    public override void Execute()
    {
        int outSkinIndex;
        // Copying path: unlocks and selects the reference item's skin for this item, then lets
        // ExecuteInstant apply it and complete.
        if (TryGetReferenceItemSkinIndex(_itemData.referenceItemId, out outSkinIndex))
        {
            _skinInfoManager.UnlockSkin(_itemData.id, outSkinIndex);
            _skinInfoManager.SetSkinSelected(_itemData.id, outSkinIndex);
            _visualController.SetSkinData(outSkinIndex);
            ExecuteInstant();
        }
        else
        {
            _visualController.SetSkinData(0);
            _skinController.AppearDisappear(true);
            _skinSelectionUiHelper.StartSkinSelection(_skinController);
            _signalBus.Subscribe<SkinSelectionSignal>(OnSkinSelectionSignal);
        }
    }

    private void OnSkinSelectionSignal(SkinSelectionSignal skinSelectionSignal)
    {
        // Any SkinSelectionSignal completes the command; its contents are not checked.
        Complete();
        _signalBus.Unsubscribe<SkinSelectionSignal>(OnSkinSelectionSignal);
    }

    public override void ProcessCommandData()
    {
        int itemId = commandData.GetIntParam("ItemId");
        _itemData = _itemDataManager.GetItemById(itemId);
        MapItemBase mapItem = _areaLoader.GetItem(_itemData);
        _visualController = mapItem.VisualController;
        _skinController = mapItem.VisualController.SkinController;
    }

    public override void ExecuteInstant()
    {
        int skinIndex = _skinInfoManager.GetSelectedSkin(_itemData.id);
        // A negative index means no selection is stored; skin 0 is unlocked and selected as the
        // repair.
        if (skinIndex < 0)
        {
            LogManager.sendLogWarningEvent("Selected skin not found for item, fixing for itemId : " + _itemData.id, LogPriority.low, "AreaLoader", "ProcessSkinSelectionsForItemList");
            skinIndex = 0;
            _skinInfoManager.UnlockSkin(_itemData.id, skinIndex);
            _skinInfoManager.SetSkinSelected(_itemData.id, skinIndex);
        }

        _visualController.SetSkin(skinIndex, true);
        ReportSkinSelectionMismatches(_itemData.id, skinIndex);
        Complete();
    }

    public void ExecuteStartup()
    {
        // Resolves the item and its controllers itself before applying the stored skin.
        ProcessCommandData();
        ExecuteInstant();
    }

    void ReportSkinSelectionMismatches(int skinnedItemId, int skinId)
    {
        // When the item has no unlocked skin, an error is logged and the applied skin is unlocked.
        if (_skinInfoManager.IsItemHasUnlockedSkin(skinnedItemId) == false)
        {
            LogManager.sendLogErrorEvent("SkinnedItem (in skin data) not exists in task info anymore , itemId : " + skinnedItemId, LogPriority.medium, "AreaLoader", "ReportSkinSelectionMismatches");
            _skinInfoManager.UnlockSkin(skinnedItemId, skinId);
        }
    }

    bool TryGetReferenceItemSkinIndex(int referenceItemId, out int skinIndex)
    {
        // Returns false with -1 unless referenceItemId is positive and that item has an unlocked
        // skin.
        skinIndex = -1;

        if (referenceItemId > 0)
        {
            ItemData itemData = _itemDataManager.GetItemById(referenceItemId);
            if (_skinInfoManager.IsItemHasUnlockedSkin(referenceItemId))
            {
                skinIndex = _skinInfoManager.GetSelectedSkin(itemData.id);
                return true;
            }
        }

        return false;
    }

    public override void ExecutePromo()
    {
        // Promo paths use the auto player's item index as the skin and complete when the appear
        // animation's promise resolves.
        _visualController.SetSkinData(AutoPlayer.GetItemIndex());
        _skinController.AppearDisappear(true).Then(() =>
            {
                Complete();
            }
        );
    }

    public override void ExecuteMapPromo()
    {
        ExecutePromo();
    }
}
