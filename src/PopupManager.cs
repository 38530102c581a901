using System;
using System.Collections.Generic;
using System.Linq;
using com.calnero.managers;
using com.calnero.managers.cheatManager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Opens and closes the game's popups on the "MainCanvas" of the active scene, over a background
/// blocker that follows the top popup. Popups shown with Show stack up at once; popups queued
/// with Queue wait until no popup is open and then open one after another, highest priority
/// first. It lives for the whole game, so it finds (or makes) the canvas again on each scene load.
/// </summary>
public class PopupManager : ZenjectBaseManager<PopupManager>
{
    private const string CanvasName = "MainCanvas";
    private const string ContainerName = "PopupContainer";
    private const string BlockerPath = "Popups/BackgroundBlocker";

    [Inject] private DiContainer _container;
    [Inject] private PopupPrefabManager _popupPrefabManager;

    private readonly List<BasePopup> _openPopups = new List<BasePopup>();
    private readonly List<(PopupData Data, Action Show)> _queue = new List<(PopupData, Action)>();
    private Transform _canvas;
    private Transform _popupContainer;
    private BackgroundBlocker _blocker;

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    /// <summary>The canvas of the active scene, for effects shown over the scene.</summary>
    public Transform DefaultCanvas
    {
        get
        {
            UpdatePopupCanvas(false);
            return _canvas;
        }
    }

    /// <summary>The object under the canvas that holds the popups and the blocker.</summary>
    public Transform DefaultContainer
    {
        get
        {
            UpdatePopupCanvas(false);
            return _popupContainer;
        }
    }

    private void Awake()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        UpdatePopupCanvas(true);
    }

    /// <summary>
    /// Finds the active scene's canvas, or makes one when the scene has none, with the popup
    /// container and blocker under it. Unless forced, a canvas that still exists is kept.
    /// </summary>
    public void UpdatePopupCanvas(bool force)
    {
        if (!force && _canvas != null)
            return;

        var canvas = GameObject.Find(CanvasName) ?? new GameObject(CanvasName, typeof(Canvas));
        _canvas = canvas.transform;
        _popupContainer = _canvas.Find(ContainerName);
        if (_popupContainer == null)
        {
            _popupContainer = new GameObject(ContainerName, typeof(RectTransform)).transform;
            _popupContainer.SetParent(_canvas, false);
        }

        _blocker = _popupContainer.GetComponentInChildren<BackgroundBlocker>(true);
        if (_blocker == null)
            _blocker = Instantiate(Resources.Load<BackgroundBlocker>(BlockerPath), _popupContainer);
        _blocker.Init(this);
        RefreshBlocker();
    }

    public T Show<T>(PopupData data = null) where T : BasePopup
    {
        var popup = InjectingContainer().InstantiatePrefabForComponent<T>(_popupPrefabManager.GetPrefab<T>(), DefaultContainer);
        popup.Data = data ?? new PopupData();
        if (popup.Data.Name == null)
            popup.Data.Name = typeof(T).Name;
        _openPopups.Add(popup);
        RefreshBlocker();
        popup.PlayShowAnimation();
        return popup;
    }

    public T Show<T>(Action callback, params object[] parameters) where T : BasePopup
    {
        return Show<T>(new PopupData(callback, parameters.ToList()));
    }

    /// <summary>Shows the popup now if none is open, otherwise once all open popups have closed.</summary>
    public void Queue<T>(PopupData data) where T : BasePopup
    {
        if (!IsAnyPopupOpen() && _queue.Count == 0)
        {
            Show<T>(data);
            return;
        }

        // Behind every queued popup of the same or a higher priority.
        var index = _queue.FindIndex(q => q.Data.QueuePriority < data.QueuePriority);
        _queue.Insert(index < 0 ? _queue.Count : index, (data, () => Show<T>(data)));
    }

    public void Queue<T>(int priority, Action callback, params object[] parameters) where T : BasePopup
    {
        Queue<T>(new PopupData(callback, parameters.ToList()) { QueuePriority = priority });
    }

    public void ClearQueue()
    {
        _queue.Clear();
    }

    /// <summary>Closes the topmost open popup of the type.</summary>
    public void Hide<T>() where T : BasePopup
    {
        var popup = OpenPopups().LastOrDefault(p => p is T);
        if (popup != null)
            Hide(popup);
    }

    /// <summary>
    /// Takes the popup off the open list at once, plays its hide animation, then calls its
    /// OnClose, destroys it and opens the next queued popup when none is left open.
    /// </summary>
    public void Hide(BasePopup popup)
    {
        if (!_openPopups.Remove(popup))
            return;

        RefreshBlocker();
        popup.PlayHideAnimation(() =>
        {
            popup.OnClose();
            Destroy(popup.gameObject);
            ShowNextQueued();
        });
    }

    public bool IsOpen<T>() where T : BasePopup
    {
        return OpenPopups().Any(p => p is T);
    }

    public bool IsAnyPopupOpen()
    {
        return OpenPopups().Any();
    }

    /// <summary>Loads the popup's prefab ahead, so its Show does not wait for the load.</summary>
    public void EnsureLoaded<T>() where T : BasePopup
    {
        _popupPrefabManager.GetPrefab<T>();
    }

    /// <summary>A tap on the blocker is a tap outside the topmost popup.</summary>
    public void OnPointerDownToBlocker(PointerEventData eventData)
    {
        OpenPopups().LastOrDefault()?.OnOutsideClick();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OpenPopups().LastOrDefault()?.OnEscapePressed();
    }

    private void ShowNextQueued()
    {
        if (IsAnyPopupOpen() || _queue.Count == 0)
            return;

        var next = _queue[0];
        _queue.RemoveAt(0);
        next.Show();
    }

    /// <summary>The open popups, bottom first, without those a scene change has destroyed.</summary>
    private List<BasePopup> OpenPopups()
    {
        _openPopups.RemoveAll(p => p == null);
        return _openPopups;
    }

    /// <summary>Shows the blocker right under the topmost popup, or hides it when none is open.</summary>
    private void RefreshBlocker()
    {
        if (_blocker == null)
            return;

        var top = OpenPopups().LastOrDefault();
        if (top == null)
        {
            _blocker.SetInvisible();
            return;
        }

        _blocker.transform.SetAsLastSibling();
        top.transform.SetAsLastSibling();
        _blocker.SetVisible();
    }

    /// <summary>The container of the active scene, so popups get the scene's bindings too.</summary>
    private DiContainer InjectingContainer()
    {
        var sceneContext = FindObjectOfType<SceneContext>();
        return sceneContext != null && sceneContext.Container != null ? sceneContext.Container : _container;
    }

    public override void Dispose()
    {
        base.Dispose();
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
