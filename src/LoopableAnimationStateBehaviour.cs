/*
 * Animator state behaviour driven by the "Stop" trigger. SetDuration arms a timer that, on the
 * next state entry, waits Duration seconds through Character's coroutines and then fires the
 * trigger. Exit fires it at once.
 */
using System.Collections;
using UnityEngine;

public class LoopableAnimationStateBehaviour : GenericAnimationStateBehaviour
{
    public float Duration;
    private string ExitParameter = "Stop";
    
    protected bool _timed;
    private Coroutine _routine;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        if (_timed)
        {
            _routine = Character.StartCoroutine(Loop());
        }
    }

    public void SetDuration(float duration)
    {
        Duration = duration;
        _timed = true;
    }
    
    protected virtual IEnumerator Loop()
    {
        yield return new WaitForSeconds(Duration);
        Debug.Log(Character + " timed animation finish.");
        Animator.SetTrigger(ExitParameter);
        // Clearing the flag means later entries loop untimed unless SetDuration is called again.
        _timed = false;
    }

    public void Exit()
    {
        if (!_timed)
        {
            Animator.SetTrigger(ExitParameter);
        }
        else
        {
            // Stopping the timer first keeps it from firing the trigger a second time later.
            Character.StopCoroutine(_routine);
            Animator.SetTrigger(ExitParameter);
            Debug.Log("You canceled a timed animation.");
        }
        _timed = false;
    }
}
