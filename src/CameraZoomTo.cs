/*
 * Tweens the isometric camera to a zoom level over a duration read from the command data, and
 * finishes the command when the tween ends. Instant mode runs the same tween with zero duration,
 * and promo modes zoom as normal.
 */
using com.calnero.puzzlecafe;
using DG.Tweening;
using Zenject;

public class CameraZoomTo : CutsceneCommand
{
    [Inject]
    IsometricCameraController _isometricCameraController;
    
    private float _zoomLevel;
    private float _duration;

    private Tweener _zoomTween;
    
    public override void Execute()
    {
        _zoomTween = _isometricCameraController.ZoomTo(_zoomLevel,_duration).OnComplete(Complete);
    }

    public override void ExecuteInstant()
    {
        _zoomTween = _isometricCameraController.ZoomTo(_zoomLevel, 0f).OnComplete(Complete);
    }
    
    public override void Skip()
    {
        // Forcing the tween to its end applies the final zoom level and triggers Complete through
        // OnComplete.
        _zoomTween.Complete();
    }

    public override void ProcessCommandData()
    {
        _zoomLevel = commandData.GetFloatParam("ZoomLevel");
        _duration = commandData.GetFloatParam("Duration");
    }

    public override void ExecutePromo()
    {
        Execute();
    }
    
    public override void ExecuteMapPromo()
    {
        Execute();
    }
}
