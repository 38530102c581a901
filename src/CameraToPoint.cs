/*
 * Moves the isometric camera to a map locator named in the command data and finishes the command
 * when the move tween ends. ProcessCommandData must run before any execute path, because each path
 * reads the locator and duration that it sets.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;
using com.calnero.puzzlecafe;
using Random = System.Random;

public class CameraToPoint : CutsceneCommand
{
    [Inject]
    LocatorLoader _locatorLoader;
    [Inject]
    IsometricCameraController _isometricCameraController;

    private MapLocator _locator;
    private float _duration;
    
    private Tweener _tween;
    
    public override void Execute()
    {
        _tween = _isometricCameraController.MoveTo(_locator.transform.position,_duration).OnComplete(Complete);
    }
    
    public override void ExecuteInstant()
    {
        // The zero-duration move still goes through a tween, so Complete is still called from the
        // tween callback and not directly.
        _tween = _isometricCameraController.MoveTo(_locator.transform.position, 0f).OnComplete(Complete);
    }
    
    public override void Skip()
    {
        _tween.Complete();
    }

    public override void ProcessCommandData()
    {
        // Duration is in the same units MoveTo takes, so 0 behaves like ExecuteInstant.
        _duration = commandData.GetFloatParam("Duration");
        int locatorAreaId = commandData.GetIntParam("LocatorAreaId");
        string locatorName = commandData.GetParam("LocatorName");
        _locator = _locatorLoader.GetLocator(locatorAreaId,locatorName);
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
