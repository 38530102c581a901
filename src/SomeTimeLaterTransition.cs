/*
 * Runs one half of the time-skip overlay per command. Hide mode instantiates the effect prefab and
 * plays its hide animation; reveal mode looks up an existing object named SomeTimeLaterCanvas and
 * plays the reveal. Either way the command completes when the effect's promise resolves.
 */
using UnityEngine;

public class SomeTimeLaterTransition : CutsceneCommand
{
    #region Command Params

    public bool _isHideMode;
    public float _transitionDuration = 1.5f;
    public float _textDuration = 2f;

    #endregion

    public override void Execute()
    {
        SomeTimeLaterTransEffect transEffect;
        if (_isHideMode)
        {
            //Instantiate transition effect
            var someTimeLaterGameObject =
                Object.Instantiate(Resources.Load("Prefabs/TransitionEffect/SomeTimeLater")) as GameObject;
            transEffect = someTimeLaterGameObject.GetComponentInChildren<SomeTimeLaterTransEffect>();
            transEffect.Initialize(Camera.main.transform, SomeTimeLaterTransEffect.Mode.Hide, _transitionDuration,
                _textDuration);
            transEffect.StartSequence().Then(Complete);
        }
        else
        {
            // Reveal creates nothing; the effect must already exist under an object with this
            // exact name, with inactive children included in the search.
            var canvasGo = GameObject.Find("SomeTimeLaterCanvas");
            transEffect = canvasGo ? canvasGo.GetComponentInChildren<SomeTimeLaterTransEffect>(true) : null;
            if (transEffect != null)
            {
                transEffect.Initialize(Camera.main.transform, SomeTimeLaterTransEffect.Mode.Reveal,
                    _transitionDuration, _textDuration);
                transEffect.StartSequence().Then(Complete);
            }
            else
            {
                // A missing canvas or effect still completes the command so the cutscene does not stall.
                Debug.LogError("SomeTimeLaterTransEffect not found");
                Complete();
            }
        }
    }

    public override void ExecuteInstant()
    {
        Complete();
    }

    public override void Skip()
    {
        // Unity names instantiated prefabs with a (Clone) suffix, so this finds an instance of the
        // SomeTimeLater prefab and removes it before completing.
        GameObject someTimeLaterEffect = GameObject.Find("SomeTimeLater(Clone)");
        if (someTimeLaterEffect)
        {
            Object.Destroy(someTimeLaterEffect);
        }

        Complete();
    }

    public override void ProcessCommandData()
    {
        _isHideMode = commandData.GetBoolParam("IsHideMode");
        // These defaults replace the field initialisers: transition 1.2 seconds, and text 2
        // seconds in hide mode or 0.1 seconds in reveal mode.
        _transitionDuration = commandData.GetOptionalFloatParam("TransitionDuration", 1.2f);

        if (_isHideMode)
        {
            _textDuration = commandData.GetOptionalFloatParam("TextDuration", 2f);
        }
        else
        {
            _textDuration = commandData.GetOptionalFloatParam("TextDuration", 0.1f);
        }
    }
}
