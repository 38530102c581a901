/*
 * Animator state that adds nothing to the generic item setup and exit callback.
 */
using UnityEngine;

public class PhoneCallingState : GenericAnimationStateBehaviour
{
}
