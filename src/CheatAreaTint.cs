/*
 * Builds a cheat panel with one toggle per area and two buttons that turn every toggle on or off,
 * then on apply passes each area's toggle value to that area's unlock tint.
 */
using UnityEngine;
using com.calnero.managers.cheatManager;
using NaughtyAttributes;
using com.calnero.puzzlecafe;
using Zenject;

public class CheatAreaTint : BaseCheat
{
	[Inject] private AreaLoader _areaLoader;

	public override void Prepare()
	{
		CheatArgumentHelper.SetButtonArgument(this, "Darken All", () =>
		{
			foreach(var areaComponent in _areaLoader.GetAllAreas())
			{
				CheatArgumentHelper.SetBoolArgument(this, "Area " + areaComponent.AreaNo, true);
			}
			// And refresh the GUI to see the change
			CheatArgumentHelper.RefreshView(this);
		});

		CheatArgumentHelper.SetButtonArgument(this, "Lighten All", () =>
		{
			foreach(var areaComponent in _areaLoader.GetAllAreas())
			{
				CheatArgumentHelper.SetBoolArgument(this, "Area " + areaComponent.AreaNo, false);
			}
			// And refresh the GUI to see the change
			CheatArgumentHelper.RefreshView(this);
		});

		// The toggles start on, so applying without changes tints every area.
		foreach(var areaComponent in _areaLoader.GetAllAreas())
		{
			CheatArgumentHelper.SetBoolArgument(this, "Area " + areaComponent.AreaNo, true);
		}
	}

	public override void ApplyCheat()
	{
		foreach(var areaComponent in _areaLoader.GetAllAreas())
		{
			// Value is read with no null check, so each area must have had its toggle set in
			// Prepare under the same "Area " + AreaNo name.
			bool isTinted = CheatArgumentHelper.GetBoolArgument(this, "Area " + areaComponent.AreaNo).Value;
			areaComponent.SetUnlockTint(isTinted);
		}
	}
}
