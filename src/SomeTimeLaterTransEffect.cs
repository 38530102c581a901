/*
 * Screen transition that shrinks or grows a UI mask with a DOTween size tween and returns a
 * promise that resolves when it ends. Initialize must run first to set the mode and durations;
 * StartSequence then picks the hide or reveal sequence. Hiding collapses the mask from maskMaxSize
 * square to zero. When a text duration is set, it then hides this object and plays a localized
 * text fade prefab before resolving and showing this object again. Revealing grows the mask from
 * zero to full size, then resolves and destroys toDestroy.
 */
using UnityEngine;
using DG.Tweening;
using RSG;
using FluxCore;
using com.calnero.localization;

public class SomeTimeLaterTransEffect : MonoBehaviour
{

    public Transform mask;
    // only enabled for testing
    public Transform testFocusObject;
    public Transform textTweenContainer;
    public GameObject toDestroy;

    private Transform focusObject;
    private Mode mode;
    public enum Mode
    {
        Hide,
        Reveal
    }
    float transitionDuration;
    float textTweenDuration;
    /// <summary>
    /// Square side the mask starts from when hiding and ends at when revealing.
    /// </summary>
    const float maskMaxSize = 7500;

    public void Initialize(Transform focus, Mode mode, float transitionDuration, float textTweenDuration)
    {
        focusObject = focus;
        this.mode = mode;
        this.transitionDuration = transitionDuration;
        this.textTweenDuration = textTweenDuration;
    }
    /// <summary>
    /// Before Initialize, mode holds the enum default, Hide. Any value other than Hide or Reveal
    /// resolves at once.
    /// </summary>
    public IPromise StartSequence()
    {
        if (mode == Mode.Hide)
        {
            return StartHideSequence();
        }
        else if (mode == Mode.Reveal)
        {
            return StartRevealSequence();
        }
        else
        {
            return Promise.Resolved();
        }
    }
    private IPromise StartHideSequence()
    {
        Promise promise = new Promise();
        // start at large size, end at small size
        mask.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maskMaxSize, maskMaxSize);

        mask.transform.GetComponent<RectTransform>().DOSizeDelta(Vector2.zero, transitionDuration).SetEase(Ease.InCubic).OnComplete(() =>
        {
            // A zero text duration resolves as soon as the mask closes, skipping the text and
            // leaving this object active.
            if (textTweenDuration == 0)
            {
                promise.Resolve();
                return;
            }
            gameObject.SetActive(false);
            textTweenContainer.gameObject.SetActive(true);

            // The prefab is loaded from Resources, parented under the container, and given unit
            // scale at the container's origin.
            GameObject textTweenPrefab = Instantiate(Resources.Load("Prefabs/Tween/SomeTimeLaterTween")) as GameObject;
            textTweenPrefab.transform.SetParent(textTweenContainer);
            textTweenPrefab.transform.localScale = new Vector3(1, 1, 1);
            textTweenPrefab.transform.localPosition = Vector3.zero;
            TextFadeInOutTweenComponent tween = textTweenPrefab.GetComponent<TextFadeInOutTweenComponent>();

            // The callback resolves the promise, then shows this object again and hides the text
            // container.
            tween.SetTween(LocalizationManager.Instance.GetLocalizedString("ui.tween.sometimelater"), textTweenDuration, () =>
            {
                promise.Resolve();
                gameObject.SetActive(true);
                textTweenContainer.gameObject.SetActive(false);
            });
        });


      
        return promise;
    }
    private IPromise StartRevealSequence()
    {
        Promise promise = new Promise();
        // start at small size, end at large size
        mask.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        // Uses the same InCubic ease as hiding, so the growth starts slowly and speeds up.
        mask.transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(maskMaxSize, maskMaxSize), transitionDuration).SetEase(Ease.InCubic).OnComplete(() => {
            promise.Resolve();
            // toDestroy is destroyed only after the promise has resolved.
            Destroy(toDestroy);
        });


        return promise;
    }


    [ContextMenu("TestHide")]
    void TestHide()
    {
        // Inspector test using the test focus object, with a 1.5-second mask tween and a
        // 1.5-second text tween.
        Initialize(testFocusObject, Mode.Hide, 1.5f, 1.5f);
        StartSequence();
    }
    [ContextMenu("TestReveal")]
    void TestReveal()
    {

        Initialize(testFocusObject, Mode.Reveal, 1.5f, 1.5f);
        StartSequence();
    }
    /// <summary>
    /// Scales a sprite so that it spans the screen width or height divided by the fit value. For
    /// example, orthographic size 5 gives a world height of 10; on a 1920x1080 screen the world
    /// width is 17.78, so a sprite 4 units wide with fit 1 gets an x scale of 4.44. A fit value of
    /// zero leaves that axis at 1, and assigning a Vector2 sets the z scale to 0.
    /// </summary>
    void ResizeSpriteToScreen(GameObject theSprite, Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
    {
        var sr = theSprite.GetComponent<SpriteRenderer>();

        theSprite.transform.localScale = new Vector3(1, 1, 1);

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        // orthographicSize is half the camera's vertical extent, hence the doubling.
        var worldScreenHeight = (float)(theCamera.orthographicSize * 2.0);
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        //WIDTH
        if (fitToScreenWidth != 0)
        {
            Vector2 tempWidth;
            tempWidth.x = (worldScreenWidth / width) / fitToScreenWidth;
            tempWidth.y = theSprite.transform.localScale.y;
            theSprite.transform.localScale = tempWidth;
        }

        //HEIGHT
        if (fitToScreenHeight != 0)
        {
            Vector2 tempHeight;
            tempHeight.x = theSprite.transform.localScale.x;
            tempHeight.y = (worldScreenHeight / height) / fitToScreenHeight;
            theSprite.transform.localScale = tempHeight;
        }
    }

}
