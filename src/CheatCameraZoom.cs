/*
 * Shows the current orthographic size and exposes the camera's hard and soft zoom limits as four
 * float arguments. Applying writes them back as x and y pairs. Buttons restore the limits from
 * configuration or lift them. Prepare must run first, because it finds the camera that ApplyCheat
 * and the buttons use.
 */
using UnityEngine;
using com.calnero.managers.cheatManager;
using NaughtyAttributes;
using com.calnero.puzzlecafe;
using Zenject;

public class CheatCameraZoom : BaseCheat
{
	[Inject] private GameConfigurationManager _configurationManager;

	/// <summary>
	/// Found on the main camera in Prepare rather than injected.
	/// </summary>
	private IsometricCamera _camera;

	public override void ApplyCheat()
	{
		// "Zoom Limit" fills x and "Zoom Out Limit" fills y, matching how Prepare read them.
		_camera.ZoomLimit = new Vector2(CheatArgumentHelper.GetFloatArgument(this, "Zoom Limit").Value, CheatArgumentHelper.GetFloatArgument(this, "Zoom Out Limit").Value);
		_camera.ZoomSoftLimit = new Vector2(CheatArgumentHelper.GetFloatArgument(this, "Zoom Soft Limit").Value, CheatArgumentHelper.GetFloatArgument(this, "Zoom Out Soft Limit").Value);
	}

	public override void Prepare()
	{
		_camera = Camera.main.GetComponent<IsometricCamera>();
		CheatArgumentHelper.SetInfo(this, "Current Zoom: ", _camera.Camera.orthographicSize.ToString());
		CheatArgumentHelper.SetButtonArgument(this, "Restore Defaults", RestoreDefaultZoom);
		CheatArgumentHelper.SetButtonArgument(this, "Disable All Limits", _camera.DisableAllLimits);
		CheatArgumentHelper.SetButtonArgument(this, "Disable Zoom Limits", DisableZoomLimits);
		CheatArgumentHelper.SetFloatArgument(this, "Zoom Limit", _camera.ZoomLimit.x);
		CheatArgumentHelper.SetFloatArgument(this, "Zoom Soft Limit", _camera.ZoomSoftLimit.x);
		CheatArgumentHelper.SetFloatArgument(this, "Zoom Out Soft Limit", _camera.ZoomSoftLimit.y);
		CheatArgumentHelper.SetFloatArgument(this, "Zoom Out Limit", _camera.ZoomLimit.y);
	}

	private void RestoreDefaultZoom()
	{
		// Each configuration key is given 0 as its default value.
		_camera.ZoomLimit = new Vector2(_configurationManager.GetFloatConfiguration("Camera.ZoomLevel.HardMin", 0.0f),
										_configurationManager.GetFloatConfiguration("Camera.ZoomLevel.HardMax", 0.0f));

		_camera.ZoomSoftLimit = new Vector2(_configurationManager.GetFloatConfiguration("Camera.ZoomLevel.SoftMin", 0.0f),
											_configurationManager.GetFloatConfiguration("Camera.ZoomLevel.SoftMax", 0.0f));
	}

	private void DisableZoomLimits()
	{
		// The range 0 to 100 lifts both the hard and the soft limits.
		_camera.ZoomLimit = new Vector2(0, 100);
		_camera.ZoomSoftLimit = new Vector2(0, 100);
	}
}
