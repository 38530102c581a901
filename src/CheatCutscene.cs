/*
 * Plays a cutscene chosen by a typed name or id, by one button per known cutscene, or by replaying
 * the last one. Play saves each choice to PlayerPrefs first, and Prepare reads it back, so the
 * name field reopens with the most recent cutscene.
 */
using com.calnero.managers.cheatManager;
using UnityEngine;
using Zenject;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

public class CheatCutscene : BaseCheat
{
    [Inject] private CutsceneManager _cutsceneManager;
    [Inject] private PopupManager _popupManager;
    [Inject] private NewspaperAtlasListener _atlasListener;

    const string CheatCutsceneKey = "CheatCutsceneKey";

    public override void ApplyCheat()
    {
        var cutsceneName = CheatArgumentHelper.GetStringArgument(this, "CutsceneName");
        Play(cutsceneName);
    }

    public override void Prepare()
    {
        // Falls back to "gamestart" when no name has been saved yet.
        var last = PlayerPrefs.GetString(CheatCutsceneKey, "gamestart");
        CheatArgumentHelper.SetStringArgument(this, "CutsceneName", last);
        CheatArgumentHelper.SetButtonArgument(this, "Play Last", () => { _cutsceneManager.PlayLastCutscene(); });

        foreach (var cutsceneData in _cutsceneManager.GetCutsceneDataList())
        {
            // The foreach variable is fresh on each iteration, so each button plays its own
            // cutscene's name.
            CheatArgumentHelper.SetButtonArgument(this, cutsceneData.name, () => { Play(cutsceneData.name); });
        }
    }

    private void Play(string name)
    {
        PlayerPrefs.SetString(CheatCutsceneKey, name);
        PlayerPrefs.Save();

        // When not all areas are loaded, the flag is set and the previous atlas is requested
        // before the cutscene starts.
        if (!_atlasListener.IsAllAreaLoaded)
        {
            _atlasListener.IsAllAreaLoaded = true;
            _atlasListener.GetPreviousAtlas(true);
        }

        int sceneId = 0;
        // A numeric name such as "12" plays cutscene id 12; any other name, like "gamestart", is
        // looked up by name.
        if (int.TryParse(name, out sceneId))
        {
            _cutsceneManager.PlayCutsceneById(sceneId);
        }
        else
        {
            _cutsceneManager.PlayCutsceneByName(name);
        }
        _popupManager.Hide<CheatPopup>();
    }

    private void PlayClipBoard()
    {
        List<CutsceneCommandData> commands;
        try
        {
            commands = JsonConvert.DeserializeObject<List<CutsceneCommandData>>(GUIUtility.systemCopyBuffer);
        }
        catch(Exception e)
        {
            Debug.LogError(e);
            return;
        }

        var cutsceneData = new CutsceneData(-1, "SystemCopyBuffer");
        cutsceneData.data = commands;
        _cutsceneManager.PlayCutsceneByData(cutsceneData);
    }
}
