/*
 * Screen-space speech bubble that follows a character, grows in when shown, and flips horizontally
 * and vertically to stay inside a safe zone. Init binds the character, and Show sets the text,
 * duration and callback and enables the component so Update runs. Hide or a timeout disables it,
 * deactivates the object and fires the callback. A static SpeakingCharacter lets only one
 * character talk at a time outside cutscenes. The safe zone is recomputed at Start and on every
 * cutscene signal.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using com.calnero.puzzlecafe;
using com.calnero.sounds;
using Zenject;
using NaughtyAttributes;
using System.Diagnostics;

public class SpeechBalloon : MonoBehaviour
{
    [Inject] private SoundManager _soundManager;
    [Inject] private SignalBus _signalBus;
    [Inject] private CutsceneManager _cutsceneManager;
    [Inject] private Camera _camera;
    [InjectLocal] private IsometricCameraController _cameraController;

    [SerializeField] private bool LogEnable;
    [SerializeField] private UnityEngine.UI.Button Button;
    [SerializeField] private CanvasGroup CanvasGroup;
    [SerializeField] private Rect SafeZone;
    [SerializeField] private Vector2 BottomLeftSafeZoneOffset;
    [SerializeField] private Vector2 TopRightSafeZoneOffset;
    [SerializeField] private Text Text;
    [SerializeField] private LayoutElement LayoutElementOfText;
    [SerializeField] private bool KeepOnScreen;
    /// <summary>
    /// Shared by all balloons and built by the first Awake from that balloon's Text with scale
    /// factor 1, so widths are measured unscaled.
    /// </summary>
    static private TextGenerator TextGenerator;
    static private TextGenerationSettings TextGenerationSettings;
    private Action _callback;
    private Character _character;
    /// <summary>
    /// Hides Component.transform with the RectTransform cast made in Awake.
    /// </summary>
    private RectTransform transform;
    /// <summary>
    /// True from Show until the scale magnitude passes 1 in Update.
    /// </summary>
    private bool _growing;
    /// <summary>
    /// Seconds left before Update hides the balloon; float.MaxValue keeps it up until Hide is
    /// called.
    /// </summary>
    private float _duration;
    private bool _keepingOnScreen;
    /// <summary>
    /// The signs of the localScale y and x encode these two modes; the flags mirror them.
    /// </summary>
    private bool _topMode = true;
    private bool _rightMode = true;
    /// <summary>
    /// Shared by all balloons and cleared when one finishes hiding.
    /// </summary>
    static private Character SpeakingCharacter;

    #region Debugging
    [SerializeField] private string DebugText = "...";
    [SerializeField] private float DebugDuration = 5;
    #endregion

    void Awake()
    {
        transform = base.transform as RectTransform;
        Button.onClick.AddListener(OnClick);
        // The balloon starts inactive, at 0.4 scale and with the component disabled, so Update
        // does not run before Show.
        gameObject.SetActive(false);
        transform.localScale = 0.4f * Vector3.one;
        base.enabled = false;
        if (TextGenerator == null)
        {

            TextGenerator = new TextGenerator();
            TextGenerationSettings = Text.GetGenerationSettings(Vector2.zero);
            TextGenerationSettings.scaleFactor = 1;
        }
    }

    public SpeechBalloon Init(Character character)
    {
        _character = character;
        return this;
    }

    private void OnEnable()
    {
        // Snaps to the anchor point on enable so the balloon does not lerp in from its old
        // position; it skips this when no camera is set.
        if (_camera != null)
        {
            Vector3 pos = _topMode ? _character.HeadEndPoint.position : _character.NeckPoint.position;
            transform.position = _camera.WorldToScreenPoint(pos);
        }
    }

    void Start()
    {
        _signalBus.Subscribe<CutsceneSignal>(OnCutscene);
        RefreshSafeZone();
        Vector3 pos = _topMode ? _character.HeadEndPoint.position : _character.NeckPoint.position;
        transform.position = _camera.WorldToScreenPoint(pos);
    }

    public void OnClick()
    {
        // When clamped at a screen edge outside a cutscene, a click pans the camera to the
        // character over 0.2 seconds and then calls SetUserInteraction(true), instead of closing
        // the balloon.
        if (_keepingOnScreen && !_cutsceneManager.IsAnyCutsceneRunning())
        {
            _cameraController.MoveTo(_character.transform.position, 0.2f).OnComplete(() =>
            {
                _cameraController.SetUserInteraction(true);
            });
        }
        else
        {
            Hide();
        }
    }

    void Update()
    {
        if (_growing)
        {
            // Each axis grows by 3 per second away from zero, which keeps the sign that encodes
            // the flip. Going from 0.4 to 1 takes about 0.2 seconds.
            transform.localScale = transform.localScale + new Vector3(Mathf.Sign(transform.localScale.x), Mathf.Sign(transform.localScale.y), 1) * Time.deltaTime * 3;
        }
        // Once past 1, the scale is clamped to exactly ±1 and the growth ends.
        if (Math.Abs(transform.localScale.x) > 1)
        {
            _growing = false;
            transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x), Mathf.Sign(transform.localScale.y), 1);
        }

        Vector3 pos = _topMode ? _character.HeadEndPoint.position : _character.NeckPoint.position;
        // Moving halfway toward the anchor's screen point each frame smooths out camera motion.
        transform.position = Vector3.Lerp(transform.position, _camera.WorldToScreenPoint(pos), 0.5f);

        var x = transform.anchoredPosition.x;
        var y = transform.anchoredPosition.y;

        // The safe zone's width and height are used here as the right and top edge coordinates.
        if (x + transform.sizeDelta.x > SafeZone.width)
        {
            SetRightMode(false);
        }
        else if (x - transform.sizeDelta.x < SafeZone.x)
        {
            SetRightMode(true);
        }

        if (y + transform.sizeDelta.y > SafeZone.height)
        {
            SetTopMode(false);
        }
        else if (y + transform.sizeDelta.y + 75 <= SafeZone.height)
        {
            SetTopMode(true);
        }

        // Reset every frame and set only when clamping moved the balloon, which changes what
        // OnClick does.
        _keepingOnScreen = false;
        if (KeepOnScreen)
        {
            if (x > SafeZone.width)
            {
                x = SafeZone.width;
                _keepingOnScreen = true;
            }
            else if (x < SafeZone.x)
            {
                x = SafeZone.x;
                _keepingOnScreen = true;
            }

            if (y > SafeZone.height)
            {
                y = SafeZone.height;
                _keepingOnScreen = true;
            }
            else if (y < SafeZone.y)
            {
                y = SafeZone.y;
                _keepingOnScreen = true;
            }
        }
        transform.anchoredPosition = new Vector2(x, y);

        // With _duration at float.MaxValue, this does not reach zero in any practical session.
        _duration -= Time.deltaTime;
        if (_duration < 0)
        {
            Hide();
        }
    }

    public void Show(string text, float duration = 0, Action callback = null)
    {
        // Outside cutscenes, if another character is already speaking, the request is dropped and
        // its callback runs at once.
        if (!_cutsceneManager.IsAnyCutsceneRunning() && SpeakingCharacter != null && SpeakingCharacter != _character)
        {
            callback?.Invoke();
            return;
        }

        // Hiding first runs the previous callback, because _callback is replaced only after this
        // call.
        Hide();

        _growing = true;
        if (duration > 0)
        {
            _duration = duration;
        }
        else
        {
            _duration = float.MaxValue;
        }
        _callback = callback;

        Text.text = text;
        DecideInitialMode(text);
        gameObject.SetActive(true);
        // The layout is rebuilt now so that the sizeDelta read in Update already reflects the new
        // text.
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform);
        SpeakingCharacter = _character;
        base.enabled = true;
        _soundManager.PlaySound("11");

    }

    [Button(null)]
    public void Hide()
    {
        if (enabled)
        {
            _growing = false;
            base.enabled = false;
            if (_growing)
            {
                OnShowCompleted();
            }

            OnHideCompleted();
        }
    }

    private void OnShowCompleted()
    {
        _soundManager.PlaySound("11");

    }

    private void OnHideCompleted()
    {
        gameObject.SetActive(false);
        // Back to 0.4 while keeping the flip signs, ready for the next grow.
        transform.localScale = new Vector3(Mathf.Sign(transform.localScale.x) * 0.4f, Mathf.Sign(transform.localScale.y) * 0.4f, 1);
        SpeakingCharacter = null;
        _callback?.Invoke();
    }

    private void DecideInitialMode(string text)
    {
        // Starting from the midpoint between head and neck makes the mode test independent of the
        // previous mode.
        transform.position = _camera.WorldToScreenPoint((_character.HeadEndPoint.position + _character.NeckPoint.position) / 2);

        // Text wider than 400 is capped and wraps through the layout element; otherwise -1 leaves
        // the preferred width unset. A 520-wide line tests as 400 + 30 = 430, and a 120-wide line
        // as 150.
        var width = TextGenerator.GetPreferredWidth(text, TextGenerationSettings);
        LayoutElementOfText.preferredWidth = width > 400 ? 400 : -1;
        width = width > 400 ? 400 : width;
        width += 30;
        if (transform.position.x + width > SafeZone.width)
        {
            SetRightMode(false);
        }
        else if (transform.position.x - width < SafeZone.x)
        {
            SetRightMode(true);
        }

        // A fixed height of 200 is used here, with the same 75 gap as Update.
        var height = 200f;
        if (transform.position.y + height > SafeZone.height)
        {
            SetTopMode(false);
        }
        else if (transform.position.y + height + 75 <= SafeZone.height) //approx pino top mode height
        {
            SetTopMode(true);
        }
        Vector3 pos = _topMode ? _character.HeadEndPoint.position : _character.NeckPoint.position;    
        transform.position = _camera.WorldToScreenPoint(pos);
    }

    private void SetRightMode(bool value)
    {
        // Only the sign changes and the magnitude is kept, so a grow in progress continues; the
        // text's x scale gets the same sign.
        _rightMode = value;
        if (value)
        {
            transform.localScale = new Vector3(Math.Abs(transform.localScale.x), transform.localScale.y, 1);
            Text.transform.localScale = new Vector3(Math.Abs(Text.transform.localScale.x), Text.transform.localScale.y, 1);
        }
        else
        {
            transform.localScale = new Vector3(-Math.Abs(transform.localScale.x), transform.localScale.y, 1);
            Text.transform.localScale = new Vector3(-Math.Abs(Text.transform.localScale.x), Text.transform.localScale.y, 1);
        }
    }

    private void SetTopMode(bool value)
    {
        _topMode = value;
        if (value)
        {
            transform.localScale = new Vector3(transform.localScale.x, Math.Abs(transform.localScale.y), 1);
            Text.transform.localScale = new Vector3(Text.transform.localScale.x, Math.Abs(Text.transform.localScale.y), 1);
        }
        else
        {
            transform.localScale = new Vector3(transform.localScale.x, -Math.Abs(transform.localScale.y), 1);
            Text.transform.localScale = new Vector3(Text.transform.localScale.x, -Math.Abs(Text.transform.localScale.y), 1);
        }
    }

    private void OnCutscene(CutsceneSignal cutsceneSignal)
    {
        RefreshSafeZone();
    }

    [Button(null)]
    private void RefreshSafeZone()
    {
        if (!_cutsceneManager.IsAnyCutsceneRunning())
        {
            // Outside cutscenes, the zone is the parent rect inset by the offsets. For example, a
            // 1080x1920 parent with offsets (20,100) and (40,200) gives a rect at (20,100) of size
            // 1040x1720. During a cutscene, the zone covers the whole parent.
            SafeZone = new Rect(BottomLeftSafeZoneOffset, (this.transform.parent as RectTransform).rect.size - TopRightSafeZoneOffset);
        }
        else
        {
            SafeZone = new Rect(Vector2.zero, (this.transform.parent as RectTransform).rect.size);
        }
    }

    public void SetImageAlpha(float value)
    {
        CanvasGroup.alpha = value;
    }

    private void OnDestroy()
    {   
        // The ?. tolerates a missing bus, and TryUnsubscribe does not throw when Start never
        // subscribed.
        _signalBus?.TryUnsubscribe<CutsceneSignal>(OnCutscene);
    }

    /// <summary>
    /// Inspector buttons for trying Show and the two flip modes by hand.
    /// </summary>
    [Button("Show")]
    private void DebugShow()
    {
        Show(DebugText, DebugDuration);
    }

    [Button("RotateVertical")]
    private void DebugTopMode()
    {
        SetTopMode(!_topMode);
    }

    [Button("RotateHorrizontal")]
    private void DebugRightMode()
    {
        SetRightMode(!_rightMode);
    }

    [Button]
    private void SmallTest()
    {
        LayoutElementOfText.preferredWidth = -1;
        Text.text = "...";
    }

    [Button]
    private void BigTest()
    {
        LayoutElementOfText.preferredWidth = 400;
        Text.text = "Reference site about Lorem Ipsum, giving information on its origins, as well as a random Lipsum generator.";
    }

    /// <summary>
    /// Because of Conditional, calls to Log are compiled only when UNITY_EDITOR is defined.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void Log(string str)
    {
        if (LogEnable)
        {
            UnityEngine.Debug.LogFormat("{0} speech balloon {1}.", _character, str);
        }
    }
}
