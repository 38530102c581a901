using System;
using System.Collections;
using System.Collections.Generic;
using Match3;
using RSG;
using UnityEngine;
using Zenject;

/// <summary>
/// The main scene's own start, on its "MainObject". Once the story managers are ready it moves the
/// story on to the next quest, replays the cutscenes the player has already seen in startup mode (so
/// the café looks as they left it), applies the level that a won match-3 level committed, unlocks
/// the boosters the player's level has reached and tells the game that the scene is ready. An
/// episode's or area's end shows its rewards in the episode complete popup.
/// </summary>
public class MainSceneLoader : MonoBehaviour
{
    private const string BoosterUnlockLevelKey = "UnlockLevel.Booster.";

    [Inject] private SignalBus _signalBus;
    [Inject] private CutsceneManager _cutsceneManager;
    [Inject] private AreaLoader _areaLoader;
    [Inject] private ExtendedQuestManager _extendedQuestManager;
    [Inject] private UnlockManager _unlockManager;
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private GameConfigurationManager _configurationManager;
    [Inject] private PopupManager _popupManager;
    [Inject] private HudController _hudController;

    private IEnumerator Start()
    {
        yield return new WaitUntil(() => _cutsceneManager.IsReady() && _extendedQuestManager.IsReady()
            && _unlockManager.IsReady() && _mockScoreManager.IsReady() && _configurationManager.IsReady());

        _extendedQuestManager.OnEpisodeComplete += (episode, quest) => ShowEpisodeComplete(EpisodeCompletePopup.EpisodeKey, episode);
        _extendedQuestManager.OnAreaComplete += (episode, quest) => ShowEpisodeComplete(EpisodeCompletePopup.AreaKey, episode);
        // The story settles first: between episodes only the next quest traces back the scenes seen.
        // A scene that it starts now is played, not replayed.
        _extendedQuestManager.ActivateNextQuest();
        // A copy: the story may rebuild its list while the cutscenes run.
        var seen = new List<string>(_extendedQuestManager.GetCompletedCutSceneList());
        if (_cutsceneManager.IsAnyCutsceneRunning())
            seen.Remove(_cutsceneManager.currentCutscene.CutsceneName);
        yield return WaitFor(_areaLoader.ProcessMap(seen));

        _mockScoreManager.Submit();
        _hudController.GetComponent<Hud>().RefreshLevel();
        CheckBoosterUnlocks();
        _signalBus.Fire(new MainSceneLoaderCompleteSignal());
        _signalBus.Fire(new SceneReadySignal());
    }

    private void ShowEpisodeComplete(string key, EpisodeData episode)
    {
        _popupManager.Show<EpisodeCompletePopup>().Init(key, episode.Rewards);
    }

    private static IEnumerator WaitFor(IPromise promise)
    {
        bool done = false;
        promise.Then(() => done = true);
        yield return new WaitUntil(() => done);
    }

    /// <summary>
    /// Unlocks every booster whose unlock level (the "UnlockLevel.Booster.&lt;type&gt;" setting)
    /// the player has reached.
    /// </summary>
    public void CheckBoosterUnlocks()
    {
        int level = _mockScoreManager.GetLevel();
        foreach (BoosterType booster in Enum.GetValues(typeof(BoosterType)))
        {
            int unlockLevel = _configurationManager.GetIntConfiguration(BoosterUnlockLevelKey + booster, int.MaxValue);
            if (level >= unlockLevel)
                _unlockManager.Unlock(UnlockType.Booster, (int)booster);
        }
    }
}
