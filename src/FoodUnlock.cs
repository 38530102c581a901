/*
 * Unlocks a food item by id through a tasks popup opened on its AssetTab. Execute shows the popup
 * and finishes through ExecuteInstant when the popup calls back. The instant path adds the food
 * only when it is not yet unlocked. ExecuteStartup reads the data itself and does the same unlock
 * without the popup, passing an extra false.
 */
using Zenject;

public class FoodUnlock : CutsceneCommand, IExecuteOnStartup, INotSkipableCommand {
	[Inject] private PopupManager _popupManager;
	[Inject] private FoodManager _foodManager;

	public int _foodId;

	public override void Execute() {
		_popupManager.Show<TasksPopup>(new TasksPopupData("AssetTab", _foodId, () => ExecuteInstant(), null));
	}

	public override void ExecuteInstant() {
		if (!_foodManager.IsUnlocked(_foodId)) {
			_foodManager.AddTaskUnlockedFood(_foodId);
		}
		Complete();
	}

	public void ExecuteStartup() {
		ProcessCommandData();
		if (!_foodManager.IsUnlocked(_foodId)) {
			_foodManager.AddTaskUnlockedFood(_foodId, false);
		}
		Complete();
	}
	
	public override void ProcessCommandData() {
		_foodId = commandData.GetIntParam("FoodId");
	}
}
