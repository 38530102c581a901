/*
 * Shows or hides the base of a map item found by item id and area number, looking the item up by
 * its template name within that area. The Visible param is required. Execute and both promo paths
 * pass false as SetBase's second argument, and the instant path passes true. ExecuteStartup reads
 * the data itself and then runs the instant path.
 */
using UnityEngine;
using Zenject;
using com.calnero.puzzlecafe;

public class SetBase : CutsceneCommand, IExecuteOnStartup {
	[Inject] private AreaDataManager areaDataManager;
	[Inject] private ItemDataManager itemDataManager;
	[Inject] private AreaLoader areaLoader;
	
	private bool _visible;
	private MapItemBase _item;

	public override void Execute() {
		_item.VisualController.SetBase(_visible, false);
		Complete();
	}

	public override void ExecuteInstant() {
		_item.VisualController.SetBase(_visible, true);
		Complete();
	}

	public void ExecuteStartup() {
		ProcessCommandData();
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		int itemId = commandData.GetIntParam("ItemId");
		int areaId = commandData.GetIntParam("AreaId");
		_visible = commandData.GetBoolParam("Visible");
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
