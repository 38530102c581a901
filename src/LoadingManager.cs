using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluxCore;
using FluxCore.DataGenerator;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

/// <summary>
/// Moves the game between its scenes. When the PreLoader scene opens it waits until the save is
/// brought up to the installed version and every project-wide manager is ready, reporting the
/// progress on the SignalBus, and then loads the MainScene (an app that must be updated stays in
/// the PreLoader); from there the game goes to the Match3Scene and back.
/// </summary>
public class LoadingManager : IInitializable
{
    public const string PreLoaderScene = "PreLoader";
    public const string MainScene = "MainScene";
    public const string Match3Scene = "Match3Scene";

    [Inject] private SignalBus _signalBus;
    [Inject] private CoroutineManager _coroutineManager;
    [Inject] private List<IManager> _managers;
    [Inject] private VersionUpdater _versionUpdater;

    private AsyncOperation _loading;

    public void Initialize()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == PreLoaderScene)
            _coroutineManager.StartCoroutine(LoadMainSceneWhenReady());
    }

    private IEnumerator LoadMainSceneWhenReady()
    {
        var tracker = new ProgressTracker("Loading");
        foreach (var manager in _managers)
            tracker.AddProgress(manager.GetType().Name, 1f);
        tracker.BroadcastToSignalBus(_signalBus);

        while (true)
        {
            foreach (var manager in _managers)
                tracker.UpdateProgress(manager.GetType().Name, manager.IsReady() ? 1f : 0f);
            if (_versionUpdater.IsUpdated && _managers.All(manager => manager.IsReady()))
                break;
            yield return null;
        }

        LoadMainScene();
    }

    public bool IsLoading()
    {
        return _loading != null && !_loading.isDone;
    }

    public void LoadMainScene()
    {
        _loading = SceneManager.LoadSceneAsync(MainScene);
    }

    public void LoadMatch3Scene()
    {
        _loading = SceneManager.LoadSceneAsync(Match3Scene);
    }
}
