/*
 * Disables the Animator on entering the state named cullingStateName, and enables it on entering
 * any other state.
 */
using UnityEngine;

public class IdleCullingStateMachineBehaviour : StateMachineBehaviour
{
    public string cullingStateName;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.enabled = !stateInfo.IsName(cullingStateName);
    }
}
