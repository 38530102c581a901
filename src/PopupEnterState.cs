/*
 * Forwards an Animator state's enter and exit to the StateEnter and StateExit actions, when they
 * are set.
 */
using System;
using UnityEngine;

public class PopupEnterState : StateMachineBehaviour
{
    public Action StateEnter;
    public Action StateExit;
	
    override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        StateEnter?.Invoke();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        StateExit?.Invoke();
    }
}
