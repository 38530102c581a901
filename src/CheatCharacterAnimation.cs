/*
 * Hides the cheat popup and instantiates the CheatAnimation prefab from Resources under the
 * default popup canvas; it takes no arguments.
 */
using UnityEngine;
using com.calnero.managers.cheatManager;
using System;
using NaughtyAttributes;
using com.calnero.managers.inventoryManager;
using Zenject;

public class CheatCharacterAnimation : BaseCheat
{
	[Inject] private PopupManager _popupManager;
	public override void Prepare()
	{
	}

	public override void ApplyCheat()
	{
		_popupManager.Hide<CheatPopup>();

		var animation = Resources.Load<CheatAnimation>("Prefabs/CheatAnimationUI");
		UnityEngine.Object.Instantiate<CheatAnimation>(animation, _popupManager.DefaultCanvas);
	}
}
