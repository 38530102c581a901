/*
 * Init starts a coroutine that waits until no NewDayPopup is open and then calls the given
 * completion action once.
 */
using System;
using System.Collections;
using UnityEngine;

public class NewDayPopup : BasePopup
{
    public void Init(Action onComplete)
    {
        StartCoroutine(OnComplete(onComplete));
    }

    private IEnumerator OnComplete(Action onComplete)
    {
        yield return new WaitUntil(() => !(PopupManager.IsOpen<NewDayPopup>()));
        onComplete();
    }
}
