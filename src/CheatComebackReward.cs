/*
 * Edits the comeback cheat settings kept in PlayerPrefs: an on/off flag, an interval in seconds
 * and a duration in minutes. Prepare loads the flag and interval, while the duration always starts
 * at 60. ApplyCheat writes all three when active, or only clears the flag otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using com.calnero.managers.cheatManager;
using NaughtyAttributes;
using Zenject;

public class CheatComebackReward : BaseCheat
{
	[Inject] private PopupManager _popupManager;

	private const string ComebackCheat = "ComebackCheat";
	private const string ComebackCheatInterval = "ComebackCheatInterval";
	private const string ComebackCheatDuration = "ComebackCheatDuration";

	public override void Prepare()
	{
		CheatArgumentHelper.SetStringArgument(this, "Interval(Seconds)", PlayerPrefs.GetInt(ComebackCheatInterval).ToString());
		CheatArgumentHelper.SetIntArgument(this, "Duration(Min)", 60);

		// A stored value of 0, which is also what an absent key reads as, maps to inactive; any
		// other value maps to active.
		if(PlayerPrefs.GetInt(ComebackCheat) == 0)
		{
			CheatArgumentHelper.SetBoolArgument(this, "Active", false);
		}
		else
		{
			CheatArgumentHelper.SetBoolArgument(this, "Active", true);
		}
	}

	public override void ApplyCheat()
	{
		_popupManager.Hide<CheatPopup>();
		var isActive = CheatArgumentHelper.GetBoolArgument(this, "Active");
		if(isActive == true)
		{
			// int.Parse throws on text that is not a whole number, and it does so before any
			// PlayerPrefs are written.
			var interval = int.Parse(CheatArgumentHelper.GetStringArgument(this, "Interval(Seconds)"));
			PlayerPrefs.SetInt(ComebackCheat, 1);
			PlayerPrefs.SetInt(ComebackCheatInterval, interval);
			// GetValueOrDefault turns an unset duration into 0.
			PlayerPrefs.SetInt(ComebackCheatDuration, CheatArgumentHelper.GetIntArgument(this, "Duration(Min)").GetValueOrDefault());
		}
		else
		{
			PlayerPrefs.SetInt(ComebackCheat, 0);
		}
	}
}
