/*
 * Lets a tester pick a time scale, an item choice and whether Match-3 runs, then hides the cheat
 * popup and starts the scene's AutoPlayer. The choices are handed over through static AutoPlayer
 * fields. Without Match-3, it first sets the level from the MaxLevel configuration and processes a
 * resource exchange before running.
 */
using System.Collections.Generic;
using UnityEngine;
using com.calnero.managers.cheatManager;
using System;
using NaughtyAttributes;
using Zenject;

public class CheatAutoPlay : BaseCheat
{
	[Inject] private PopupManager _popupManager;
	[Inject] private com.calnero.managers.inventoryManager.InventoryManager _inventoryManager;
	[Inject] private MockScoreManager _mockScoreManager;
	[Inject] private GameConfigurationManager _gameConfigurationManager;

	/// <summary>
	/// The order of this list defines the index passed to AutoPlayer.ItemIndex, with "Random" at
	/// index 0.
	/// </summary>
	public List<string> ItemList = new List<string>() { "Random", "NiceA", "NiceB", "NiceC" };
	public override void Prepare()
	{
		List<string> timesList = new List<string>() { "1", "0.5", "2", "4", "8" };
		CheatArgumentHelper.SetDropdownArgument(this, "Timescale:", timesList, 0);
		CheatArgumentHelper.SetBoolArgument(this, "WithMatch3", false);
		CheatArgumentHelper.SetDropdownArgument(this, "Item", ItemList, 0);
	}

	public override void ApplyCheat()
	{
		// Dropdown text such as "0.5" becomes the global Unity time scale, with 1 passed as the
		// default.
		Time.timeScale = (float)CheatArgumentHelper.GetDropdownArgument(this, "Timescale:").ParseOrDefault(1);

		_popupManager.Hide<CheatPopup>();

		var itemName = CheatArgumentHelper.GetDropdownArgument(this, "Item");
		AutoPlayer.ItemIndex = ItemList.IndexOf(itemName);

		// Comparing the nullable bool with != true sends an unset toggle down this branch as well.
		if (CheatArgumentHelper.GetBoolArgument(this, "WithMatch3") != true)
		{
			_mockScoreManager.SetLevelCheat(_gameConfigurationManager.GetIntConfiguration("MaxLevel", 100));
			_inventoryManager.Process(new com.calnero.managers.exchangeManager.ExchangeData(com.calnero.managers.exchangeManager.ExchangeType.Resource, 2, 10000), 200004);
			AutoPlayer.RunWithMatch3 = false;
		}
		else
		{
			AutoPlayer.RunWithMatch3 = true;
			AutoPlayer.RunAfterSceneLoad = true;
		}
		UnityEngine.Object.FindObjectOfType<AutoPlayer>().Run();
	}
}
