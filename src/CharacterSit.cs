/*
 * Makes a named character take a seat at a free sit locator group on a map item chosen by item id.
 * ProcessCommandData reads the character name, the optional instant flag and the item data, and
 * the other methods need it to have run first. Execute walks the character to the seat, or hands
 * over to ExecuteInstant when the flag is set. ExecuteInstant places the character at once while
 * it is hidden. Skip clears the character's state and current locator before taking the instant
 * path.
 */
using UnityEngine;
using com.calnero.puzzlecafe;
using Zenject;

public class CharacterSit : CutsceneCommand {
	[Inject] private CharacterManager _characterManager;
	[Inject] private AreaLoader _areaLoader;
	[Inject] private ItemDataManager _itemDataManager;
	
	private string _characterName;
	private bool _instant;
	private ItemData _itemData;
	
	/// <summary>
	/// Force-releases the first reserved locator group on the target item. It reads _itemData,
	/// which only ProcessCommandData sets, so that call must come first.
	/// </summary>
	public override void Awake() {
		MapLocatorGroupComponent mapLocatorGroup = _areaLoader.GetItem(_itemData).
			VisualController.GetActiveLocatorGroups().Find(group => group.IsReserved());
		if (mapLocatorGroup != null) mapLocatorGroup.ForceRelease();
	}

	public override void Execute() {
		if (_instant) {
			ExecuteInstant();
			return;
		}

		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		// A character already seated in one of this item's groups counts as done at once. One
		// seated somewhere else is stood up before the search for a free group.
		if (character.CharacterAI.IsSitting()) {
			bool sittingInTargetGroup = _areaLoader.GetItem(_itemData).VisualController.GetActiveLocatorGroups().
				Find(group => group.IsReservedBy(character)) != null;
			if (sittingInTargetGroup) {
				Debug.Log(character + " already sitting in " + _itemData.id);
				Complete();
				return;
			}
			character.CharacterAI.Stand();
		}

		// A group qualifies only when nobody has reserved it and it has a sit locator, and the
		// first such group is used.
		var freeGroup = _areaLoader.GetItem(_itemData).VisualController.GetActiveLocatorGroups().
			Find(group => !group.IsReserved() && group.HasSitLocator());

		character.CharacterAI.MoveToLocatorForSit(
			freeGroup,
			"Sit", 
			() => { Complete();	});
	}
	
	public override void ExecuteInstant() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		if (character.CharacterAI.IsSitting()) {
			character.Reset(true);
		}

		MapLocatorGroupComponent freeGroup = _areaLoader.GetItem(_itemData).
			VisualController.GetActiveLocatorGroups().
			Find(group => !group.IsReserved() && group.HasSitLocator());

		// The character stays hidden until the InstantSit callback shows it again and completes
		// the command.
		character.Hide();
		character.CharacterAI.InstantSit(
			freeGroup, 
			"Sit", 
			() => { character.Show(); Complete(); });
	}

	public override void Skip() {
		Character character = _characterManager.CreateOrGetCharacter(_characterName, null);
		character.Reset(true);
		character.CharacterAI.RemoveCurrentLocator();
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		_characterName = commandData.GetParam("CharacterName");
		_instant = commandData.GetOptionalBoolParam("Instant");
		int itemId = commandData.GetIntParam("ItemId");
		_itemData = _itemDataManager.GetItemById(itemId);
	}

	public override void ExecutePromo() {
		Execute();
	}
}
