/*
 * Fades the screen to black, moves the camera to a fixed view and fades back. It then runs the
 * hide and reveal halves of the time-skip effect, restoring the camera at the configured locator
 * between them, and finally shows the new-day popup. The steps are chained through a DOTween
 * sequence and RSG promises, and the command completes only from the popup's callback. Characters
 * are hidden at the start and shown again just before completion, both keyed by this command's
 * name.
 */
using com.calnero.puzzlecafe;
using com.calnero.sounds;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class ShowCafe : CutsceneCommand, INotSkipableCommand
{
    #region DI

    [Inject] private IsometricCameraController _isometricCameraController;
    [Inject] private Camera _mainCamera;
    [Inject] private CharacterManager _characterManager;
    [Inject] private LocatorLoader _locatorLoader;
    [Inject] private PopupManager _popupManager;
    [Inject] private SoundManager _soundManager;
    [Inject] private SignalBus _signalBus;

    #endregion

    #region Command Data

    private MapLocator _locator;
    /// <summary>
    /// Each fade and each half of the time-skip effect uses this duration; ProcessCommandData
    /// overwrites the 2-second default with the required TransitionDuration parameter.
    /// </summary>
    private float _transitionDuration = 2.0f;

    #endregion

    public override void Execute()
    {
        //Instantiate transition effect
        var cafeGameObject =
            Object.Instantiate(Resources.Load("Prefabs/TransitionEffect/ManorCafeBG")) as GameObject;
        var fadeEffectGameObject = Object.Instantiate(Resources.Load("Prefabs/TransitionEffect/FadeEffect"),
            _popupManager.DefaultCanvas) as GameObject;
        Image fadeImage = fadeEffectGameObject.GetComponent<Image>();

        //Store camera properties
        Quaternion oldRotation = _mainCamera.transform.rotation;
        float oldZoom = _mainCamera.orthographicSize;
        Vector3 cameraTargetPosition = new Vector3(9999f, 0f, 0f);

        //Hide Characters
        _characterManager.HideCharacters(nameof(ShowCafe));

        //Fade out, we will show cafe and move camera in OnComplete callback
        DOTween.Sequence().Append(fadeImage.DOColor(Color.black, _transitionDuration).OnComplete(
            () =>
            {
                //Move camera
                _isometricCameraController.MoveTo(cameraTargetPosition);
                _isometricCameraController.ZoomTo(3.8f);
                _mainCamera.transform.rotation = Quaternion.identity;
            })).Append(fadeImage.DOColor(new Color(0f, 0f, 0f, 0f), _transitionDuration))
            //Instantiate and initialize transition effect
            .AppendCallback(() =>
            {
                // The overlay has finished fading back to transparent at this point and is no
                // longer needed.
                Object.Destroy(fadeEffectGameObject);
                var someTimeLaterGameObject =
                    Object.Instantiate(Resources.Load("Prefabs/TransitionEffect/SomeTimeLater")) as
                        GameObject;
                var transEffect = someTimeLaterGameObject.GetComponentInChildren<SomeTimeLaterTransEffect>();
                _soundManager.PlaySound("18");
                transEffect.Initialize(_mainCamera.transform, SomeTimeLaterTransEffect.Mode.Hide,
                    _transitionDuration, _transitionDuration);
                // The reveal starts only after the camera has been moved to the locator and its
                // zoom and rotation restored.
                transEffect.StartSequence().Then(() =>
                {
                    //Set Back Camera Values
                    _isometricCameraController.MoveTo(_locator.transform.position);
                    _isometricCameraController.ZoomTo(oldZoom);
                    _mainCamera.transform.rotation = oldRotation;

                    //Reveal
                    transEffect.Initialize(_mainCamera.transform, SomeTimeLaterTransEffect.Mode.Reveal,
                        _transitionDuration, _transitionDuration);
                    transEffect.StartSequence().Then(() =>
                    {
                        //show new day popup after all
                        _soundManager.StopSound("18");
                        Object.Destroy(cafeGameObject);
                        {
                            // Completion waits for the popup's callback, so the cutscene stays on
                            // this command until the popup finishes.
                            _popupManager.Show<NewDayPopup>().Init(() =>
                            {
                                _characterManager.ShowCharacters(nameof(ShowCafe));

                                Complete();
                            });
                        }
                    });
                });
            });
    }

    public override void ExecuteInstant()
    {
        // The instant path plays the full animated sequence as well.
        Execute();
    }

    public override void ProcessCommandData()
    {
        _transitionDuration = commandData.GetFloatParam("TransitionDuration");

        //Set locator
        int locatorAreaId = commandData.GetIntParam("LocatorAreaId");
        string locatorName = commandData.GetParam("LocatorName");
        _locator = _locatorLoader.GetLocator(locatorAreaId, locatorName);
    }
}
