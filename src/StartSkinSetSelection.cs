/*
 * Applies skin choices to every item of a skin set at once. ProcessCommandData loads the set and
 * fills two arrays of visual and skin controllers in the same order as the set's item ids. Every
 * other method indexes them by that shared position. Normal execution shows skin 0 on each item,
 * opens the set selection UI and completes on the next SkinSelectionSignal. The instant and
 * startup paths apply each item's stored skin, repairing missing selections.
 */
using System.Collections.Generic;
using FluxCore;
using RSG;
using Zenject;


public class StartSkinSetSelection : CutsceneCommand, IExecuteOnStartup, INotSkipableCommand
{
    [Inject] private SignalBus _signalBus;
    [Inject] private SkinSelectionUIHelper skinSelectionUIHelper;
    [Inject] private AreaLoader _areaLoader;
    [Inject] private ItemDataManager _itemDataManager;
    [Inject] private AreaDataManager _areaDataManager;
    [Inject] private SkinInfoManager _skinInfoManager;
    private SkinSetData _skinSetData;

    MapItemSkinController[] _skinControllers;
    MapItemVisualController[] _visualControllers;

    public override void Execute()
    {
        for (int i = 0; i < _skinSetData.itemIdList.Count; i++)
        {
            _visualControllers[i].SetSkinData(0);
            _skinControllers[i].AppearDisappear(true);
        }

        // The UI helper receives a new list built from the controller array.
        skinSelectionUIHelper.StartSkinSetSelection(new List<MapItemSkinController>(_skinControllers), _skinSetData);
        _signalBus.Subscribe<SkinSelectionSignal>(OnSkinSelectionSignal);
    }

    public override void ExecuteInstant()
    {
        for (int i = 0; i < _skinSetData.itemIdList.Count; i++)
        {
            int skinIndex = _skinInfoManager.GetSelectedSkin(_skinSetData.itemIdList[i]);

            // Same repair for each item: a negative stored index becomes skin 0, unlocked and
            // selected.
            if (skinIndex < 0)
            {
                LogManager.sendLogWarningEvent("Selected skin not found for item, fixing for itemId : " + _skinSetData.itemIdList[i], LogPriority.low, "AreaLoader", "ProcessSkinSelectionsForItemList");
                skinIndex = 0;
                _skinInfoManager.UnlockSkin(_skinSetData.itemIdList[i], skinIndex);
                _skinInfoManager.SetSkinSelected(_skinSetData.itemIdList[i], skinIndex);
            }

            _visualControllers[i].SetSkin(skinIndex, true);
            ReportSkinSelectionMismatches(_skinSetData.itemIdList[i], skinIndex);
        }

        // Completes once, after all items are applied; an empty set completes straight away.
        Complete();
    }

    public void ExecuteStartup()
    {
        ProcessCommandData();
        ExecuteInstant();
    }

    private void OnSkinSelectionSignal(SkinSelectionSignal skinSelectionSignal)
    {
        Complete();
        _signalBus.Unsubscribe<SkinSelectionSignal>(OnSkinSelectionSignal);
    }

    public override void ProcessCommandData()
    {
        int skinSetId = commandData.GetIntParam("SkinSetId");
        _skinSetData = _skinInfoManager.GetSkinSetData(skinSetId);
        // Both arrays are sized from the item list, so index i refers to itemIdList[i] everywhere.
        _skinControllers = new MapItemSkinController[_skinSetData.itemIdList.Count];
        _visualControllers = new MapItemVisualController[_skinSetData.itemIdList.Count];
        for (int i = 0; i < _skinSetData.itemIdList.Count; i++)
        {
            ItemData itemData = _itemDataManager.GetItemById(_skinSetData.itemIdList[i]);
            MapItemBase mapItem = _areaLoader.GetItem(itemData);
            _visualControllers[i] = mapItem.VisualController;
            _skinControllers[i] = mapItem.VisualController.SkinController;
        }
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

    public override void ExecutePromo()
    {
        List<IPromise> setPromise = new List<IPromise>();

        for (int i = 0; i < _skinSetData.itemIdList.Count; i++)
        {
            _visualControllers[i].SetSkinData(AutoPlayer.GetItemIndex());
            setPromise.Add(_skinControllers[i].AppearDisappear(true));
        }

        // Completes only when every item's appear promise has resolved; a three-item set waits on
        // three promises.
        Promise.All(setPromise).Then(() =>
        {
            Complete();
        });
    }

    public override void ExecuteMapPromo()
    {
        ExecutePromo();
    }
}
