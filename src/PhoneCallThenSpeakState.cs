/*
 * Loopable phone-call state that passes its duration and finish callback on to the
 * PhoneSpeakingState on the same animator.
 */
using System.Collections;
using UnityEngine;

public class PhoneCallThenSpeakState : LoopableAnimationStateBehaviour
{

    override protected IEnumerator Loop()
    {
        yield return null;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);
        var speakState = animator.GetBehaviour<PhoneSpeakingState>();
        speakState.SetDuration(Duration);
        speakState.FinishCallback = FinishCallback;

        // Cleared here, so the callback fires when the speaking state exits rather than this one.
        this.FinishCallback = null;
    }
}
