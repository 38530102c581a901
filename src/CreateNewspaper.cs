/*
 * Adds a newspaper, chosen by id, to the newspaper manager's cutscene list and shows it in a
 * popup. A newspaper whose title is already in the list is not added again, so repeat runs keep
 * one copy per title. Execute completes through the callback given to the popup, while
 * ExecuteInstant and startup add the newspaper without any popup.
 */
using Zenject;

public class CreateNewspaper : CutsceneCommand, IExecuteOnStartup, INotSkipableCommand {
	[Inject] private NewspaperManager _newspaperManager;
	[Inject] private PopupManager _popupManager;
	[Inject] private BadgeManager _badgeManager;
	
	public int _newspaperId;

	public override void Execute() {
		NewspaperData currentNewspaperData = _newspaperManager.GetNewspaperData(_newspaperId);
		if (!_newspaperManager.CutsceneNewspapers.Exists(var => var.Title == currentNewspaperData.Title)) {
			_newspaperManager.AddCutsceneNewspaperFromData(currentNewspaperData);
		}
		_popupManager.Show<NewspaperPopup>(Complete, currentNewspaperData);
	}

	public override void ExecuteInstant() {
		NewspaperData currentNewspaperData = _newspaperManager.GetNewspaperData(_newspaperId);
		if (!_newspaperManager.CutsceneNewspapers.Exists(var => var.Title == currentNewspaperData.Title)) {
			_newspaperManager.AddCutsceneNewspaperFromData(currentNewspaperData);
		}
		Complete();
	}

	public void ExecuteStartup() {
		ProcessCommandData();
		ExecuteInstant();
	}
	
	public override void ProcessCommandData() {
		_newspaperId = commandData.GetIntParam("Id");
	}
}
