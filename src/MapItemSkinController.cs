using DG.Tweening;
using RSG;
using UnityEngine;

/// <summary>
/// Shows the skins of one map item.
/// </summary>
public class MapItemSkinController : MonoBehaviour
{
    private const float Duration = 0.3f;

    /// <summary>
    /// Pops the item out and back in (or, with appear false, only out); resolves when it is done.
    /// </summary>
    public IPromise AppearDisappear(bool appear)
    {
        var promise = new Promise();
        var sequence = DOTween.Sequence().Append(transform.DOScale(0f, Duration));
        if (appear)
            sequence.Append(transform.DOScale(1f, Duration));
        sequence.OnComplete(promise.Resolve);
        return promise;
    }
}
