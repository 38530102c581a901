using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The button that skips the running cutscene. It registers itself with the cutscene manager, shows
/// while a cutscene plays and hides while a command holds a hide key.
/// </summary>
public class CutsceneSkipButton : MonoBehaviour
{
    [Inject] private CutsceneManager _cutsceneManager;
    [Inject] private SignalBus _signalBus;

    [SerializeField] private Button _button;

    private readonly KeyCounter _hideKeys = new KeyCounter();
    private bool _isCutscenePlaying;

    private void Start()
    {
        _cutsceneManager.cutsceneSkipButton = this;
        _button.onClick.AddListener(_cutsceneManager.SkipCutscene);
        _signalBus.Subscribe<CutsceneSignal>(OnCutscene);
        Refresh();
    }

    public void AddHideKey(string key)
    {
        _hideKeys.AddLock(key);
        Refresh();
    }

    public void RemoveHideKey(string key)
    {
        _hideKeys.RemoveLock(key);
        Refresh();
    }

    /// <summary>
    /// Keys left by an ended cutscene are dropped so the next one starts with the button shown.
    /// </summary>
    private void OnCutscene(CutsceneSignal signal)
    {
        _isCutscenePlaying = signal.IsStarted;
        if (!_isCutscenePlaying)
            _hideKeys.Reset();
        Refresh();
    }

    private void Refresh()
    {
        _button.gameObject.SetActive(_isCutscenePlaying && _hideKeys.IsOpen());
    }

    private void OnDestroy()
    {
        _signalBus.TryUnsubscribe<CutsceneSignal>(OnCutscene);
    }
}
