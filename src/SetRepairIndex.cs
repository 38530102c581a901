/*
 * Sets the repair index of a map item found by item id and area number, looking the item up by its
 * template name within that area. Execute, ExecuteInstant and both promo paths all pass true as
 * the second argument to SetRepairIndex, so they have the same effect. ExecuteStartup reads the
 * data itself and then runs the instant path.
 */
using UnityEngine;
using Zenject;
using com.calnero.puzzlecafe;

public class SetRepairIndex : CutsceneCommand, IExecuteOnStartup {
	[Inject] private AreaDataManager areaDataManager;
	[Inject] private ItemDataManager itemDataManager;
	[Inject] private AreaLoader areaLoader;
	
	private int _index;
	private MapItemBase _item;

	public override void Execute() {
		_item.VisualController.SetRepairIndex(_index, true);
		Complete();
	}

	public override void ExecuteInstant() {
		_item.VisualController.SetRepairIndex(_index, true);
		Complete();
	}

	public void ExecuteStartup() {
		ProcessCommandData();
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		int itemId = commandData.GetIntParam("ItemId");
		int areaId = commandData.GetIntParam("AreaId");
		_index = commandData.GetIntParam("Index");
		ItemData itemData = itemDataManager.GetItemById(itemId);
		MapAreaComponent mapArea = areaLoader.GetMapAreaByAreaNo(areaId);
		_item = mapArea.GetItem(itemData.templateName);
	}
	
	public override void ExecutePromo() {
		Execute();
	}

	public override void ExecuteMapPromo() {
		Execute();
	}
}
