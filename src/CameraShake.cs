/*
 * Shakes the isometric camera and finishes the command when the shake tween ends. Instant mode
 * finishes without shaking. Both promo modes play the shake exactly as a normal run does.
 */
using DG.Tweening;
using Zenject;
using com.calnero.puzzlecafe;

public class CameraShake : CutsceneCommand
{
    [Inject]
    IsometricCameraController _isometricCameraController;

    private Tweener _tween;

    public override void Execute()
    {
        _tween = _isometricCameraController.Shake().OnComplete(Complete);
    }
    
    public override void ExecuteInstant()
    {
        Complete();
    }
    
    public override void Skip()
    {
        // Completing the tween jumps it to its end, which runs the OnComplete callback and so
        // finishes the command.
        _tween.Complete();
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
