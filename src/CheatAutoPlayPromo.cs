/*
 * Plays, in order, the cutscenes that lead up to a chosen quest but that the latest active quest
 * has not already reached. Before playing, it clears customers and characters and drops every idle
 * except music ones. It also hides all canvases and unlocks and tints every map area. A MapOnly
 * toggle switches the cutscenes' execution mode from Promo to MapPromo. Run chains each cutscene's
 * Start with a 0.2 second wait on the Hud's promise timer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.calnero.managers.cheatManager;
using System;
using NaughtyAttributes;
using com.calnero.puzzlecafe;
using com.calnero.quests;
using RSG;
using Zenject;
using Object = UnityEngine.Object;

public class CheatAutoPlayPromo : BaseCheat
{
	[Inject] private PopupManager _popupManager;
	[Inject] private CharacterManager _characterManager;
	[Inject] private CustomerManager _customerManager;
	[Inject] private ExtendedQuestManager _extendedQuestManager;
	[Inject] private QuestManager _questManager;
	[Inject] private CutsceneManager _cutsceneManager;
	[Inject] private UnlockManager _unlockManager;
	[Inject] private AreaDataManager _areaDataManager;
	[Inject] private IdleManager _idleManager;

	public List<string> ItemList = new List<string>() { "Random", "NiceA", "NiceB", "NiceC" };
	/// <summary>
	/// Taken from the Hud in ApplyCheat before Run is called, because the wait steps use it.
	/// </summary>
	private IPromiseTimer _promiseTimer;

	public override void ApplyCheat()
	{
		var mapOnly = CheatArgumentHelper.GetBoolArgument(this, "MapOnly");
		int questId = CheatArgumentHelper.GetIntArgument(this, "QuestId").Value;

		_cutsceneManager.CutsceneLogs = true;
		_promiseTimer = Object.FindObjectOfType<Hud>().PromiseTimer;
		ExecutionMode executionMode = ExecutionMode.Promo;
		if (mapOnly == true)
		{
			executionMode = ExecutionMode.MapPromo;
		}

		_customerManager.DebugDestroyAllCustomers();
		_customerManager.Pause();

		_characterManager.DestroyAllCharactersImmediate();

		// The loop walks backwards so that RemoveAt does not shift entries that have not been
		// checked yet.
		for (int i = _idleManager.IdleCollection.Idles.Count - 1; i >= 0; i--)
		{
			if (_idleManager.IdleCollection.Idles[i].IdleMode != IdleMode.Music)
			{
				_idleManager.IdleCollection.Idles.RemoveAt(i);
			}
		}

		var itemName = CheatArgumentHelper.GetDropdownArgument(this, "Item");
		AutoPlayer.ItemIndex = ItemList.IndexOf(itemName);

		Object.FindObjectsOfType<Canvas>().ForEach(c => c.enabled = false);
		Object.FindObjectsOfType<MapAreaComponent>().ForEach(mapArea =>
		{
			mapArea.ForceUnlock();
			mapArea.SetUnlockTint(true);
		});
		// from is the last active quest and to is the chosen QuestId, which Prepare defaults to
		// the last quest in the collection.
		Run(executionMode, _questManager.activeQuestCollection.ActiveQuestList.Last().Id, questId);
	}

	public override void Prepare()
	{
		CheatArgumentHelper.SetBoolArgument(this, "MapOnly", false);
		CheatArgumentHelper.SetIntArgument(this, "QuestId", _questManager.questCollection.QuestList.Last().Id);
		CheatArgumentHelper.SetDropdownArgument(this, "Item", ItemList, 0);
	}

	private void Run(ExecutionMode mode, int from, int to)
	{
		var previousCutScenes = _extendedQuestManager.GetBackTraceCutScenes(from, true);
		var currentCutscenes = _extendedQuestManager.GetBackTraceCutScenes(to, true);
		var list = new List<Func<IPromise>>();
		// Except keeps only cutscenes in the target's back trace that are not in the current one.
		// For example, {1,2,3} minus {1,2} leaves just 3.
		foreach (var cutsceneId in currentCutscenes.Except(previousCutScenes))
		{
			var cutscene = _cutsceneManager.GetCutscene(cutsceneId);
			if (cutscene != null)
			{
				cutscene.ExecutionMode = mode;
				list.Add(cutscene.Start);
				list.Add(() => _promiseTimer.WaitFor(0.2f));
			}
		}
		// Sequence calls each factory only after the previous promise resolves, so each cutscene
		// is followed by its pause before the next one starts.
		Promise.Sequence(list);
	}
}
