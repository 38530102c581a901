/*
 * Extension methods that run an action later, on a coroutine owned by the given behaviour, so
 * StopAllCoroutines on that behaviour or destroying it cancels the pending call.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Deferred calls on a behaviour's own coroutines.
/// </summary>
public static class MonoBehaviourExtensions
{
    public static Coroutine CallAfterNFrame(this MonoBehaviour behaviour, int frameCount, Action action)
    {
        return behaviour.StartCoroutine(AfterFrames(frameCount, action));
    }

    public static Coroutine CallEndOfFrame(this MonoBehaviour behaviour, Action action)
    {
        return behaviour.StartCoroutine(EndOfFrame(action));
    }

    private static IEnumerator AfterFrames(int frameCount, Action action)
    {
        // A frameCount of 0 or less runs the action at once, inside StartCoroutine; 2 waits two
        // frames.
        for (int i = 0; i < frameCount; i++)
            yield return null;
        action();
    }

    private static IEnumerator EndOfFrame(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }
}
