/*
 * Lifts every camera limit, opens the camera settings popup in the default popup container and
 * hides the cheat popup; Prepare sets no arguments.
 */
using UnityEngine;
using com.calnero.managers.cheatManager;
using System;
using NaughtyAttributes;
using com.calnero.puzzlecafe;
using Zenject;

public class CheatCameraLimit : BaseCheat
{
	[Inject] private PopupPrefabManager _popupPrefabManager;
	[Inject] private PopupManager _popupManager;
	[Inject] private IsometricCamera _isometricCamera;

	public override void ApplyCheat()
	{
		_isometricCamera.DisableAllLimits();
		var popup = _popupPrefabManager.GetPrefab("CameraSettingsPopup");
		UnityEngine.Object.Instantiate(popup, _popupManager.DefaultContainer);

		_popupManager.Hide<CheatPopup>();
	}

	public override void Prepare()
	{
	}
}
