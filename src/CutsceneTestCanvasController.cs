/*
 * Drives a test screen for cutscenes: once area data is ready it loads every area, then plays
 * cutscenes fetched from the server by id or name, looked up locally by name, or parsed from
 * clipboard JSON. Each play path clears characters, validates the data and disables the play
 * buttons and camera input until the cutscene's promise resolves. The quest controls move the map
 * into a quest's state through its back-traced cutscenes, then can play the first task's pre or
 * post scene. Private helpers push every local cutscene to the remote service as create, update or
 * update-or-delete requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using com.calnero.puzzlecafe;
using com.calnero.puzzlecafe.TestScene;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using com.calnero.quests;
using UnityEngine.Assertions;
using com.calnero.core.objective;
using UnityEngine.SceneManagement;

public class CutsceneTestCanvasController : MonoBehaviour
{
    [Inject] private AreaLoader areaLoader;
    [Inject] private AreaDataManager areaDataManager;
    [Inject] private LocatorLoader locatorLoader;
    [Inject] private CutsceneManager cutsceneManager;
    [Inject] private ExtendedQuestManager extendedQuestManager;
    [Inject] private QuestManager questManager;
    [Inject] private CharacterManager characterManager;
    [Inject] private UnlockManager unlockManager;
    
    public IsometricCameraController cameraController;
    public InputField cutsceneNameEnter;
    public Button playServerCutsceneButton;
    public Button playLocalCutsceneButton;
    public Button playRawButton;
    public InputField questId;
    public Button progressToQuestButton;
    public Button progressGetPre;
    public Button progressGetPost;
    public Button loadCutsceneEditorButton;
    public Button reloadSceneButton;
    public Toggle workLocalToggle;
    public Toggle locatorToggle;

    /// <summary>
    /// Created in Start; every server read and every bulk send helper goes through this one
    /// instance.
    /// </summary>
    private CutsceneApiRequester _cutsceneApiRequester;

    /// <summary>
    /// Runs as a coroutine: listeners are wired first so the controls respond at once, but areas
    /// load only after the area data manager reports ready, since PrepareAreas reads its area list.
    /// </summary>
    private IEnumerator Start()
    {
        _cutsceneApiRequester = new CutsceneApiRequester();
        playServerCutsceneButton.onClick.AddListener(OnClickPlayCutscnene);
        playLocalCutsceneButton.onClick.AddListener(OnClickPlayLocalCutscnene);
        loadCutsceneEditorButton.onClick.AddListener(OnClickLoadCutsceneEditor);
        reloadSceneButton.onClick.AddListener(OnClickReloadScene);
        progressToQuestButton.onClick.AddListener(OnProgressToQuest);
        progressGetPre.onClick.AddListener(OnProgressGetPre);
        progressGetPost.onClick.AddListener(OnProgressGetPost);
        locatorToggle.onValueChanged.AddListener(OnLocatorToggle);
        playRawButton.onClick.AddListener(OnClickPlayRaw);
        yield return new WaitUntil(() => areaDataManager.IsReady());
        PrepareAreas();
    }

    /// <summary>
    /// Enter picks an action by focus: with the quest field focused and non-empty it progresses to
    /// the quest, with the cutscene field focused and non-empty it plays the local cutscene, and in
    /// every other case it plays the clipboard JSON.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {            
            if(questId.gameObject == EventSystem.current.currentSelectedGameObject && questId.text.Length > 0)
                progressToQuestButton.onClick.Invoke();
            else if(cutsceneNameEnter.gameObject == EventSystem.current.currentSelectedGameObject && cutsceneNameEnter.text.Length > 0)
                playLocalCutsceneButton.onClick.Invoke();
            else
                playRawButton.onClick.Invoke();                            
        }
    }

    /// <summary>
    /// Shows or hides the locators of every area in the area list, following the toggle state.
    /// </summary>
    private void OnLocatorToggle(bool value)
    {
        foreach (var areaData in areaDataManager.GetAreaList())
        {
            if (value)
                locatorLoader.GetLocators(areaData.areaNo).ForEach(l => l.Show());
            else
                locatorLoader.GetLocators(areaData.areaNo).ForEach(l => l.Hide());
        }
    }

    /// <summary>
    /// Parses the quest field as a number and replays the map into that quest's state from its
    /// back-traced cutscenes; non-numeric text does nothing and any exception is swallowed, so
    /// callers cannot tell whether the map moved.
    /// </summary>
    private void OnProgressToQuest()
    {
        try
        {
            if (Int32.TryParse(questId.text, out var queryNo))
            {
                var backTraceCutScenes = extendedQuestManager.GetBackTraceCutScenes(queryNo,true);

                areaLoader.ProcessMap(backTraceCutScenes);
            }
        }
        catch
        {
            // ignored
        }
    }

    private void OnProgressGetPost()
    {
        try
        {
            if (Int32.TryParse(questId.text, out var questNo))
            {
                // The map is moved to the quest state first so the post scene plays against
                // matching props. Only the first task of the quest is read.
                OnProgressToQuest();
                Quest quest = this.questManager.questCollection.FindQuestById(questNo);
                // Any exception from this lookup chain, such as an empty task list, lands in the
                // catch below, which logs it, so no cutscene plays.
                StoryTask storyTask = this.extendedQuestManager.StoryTasks.getStoryTaskByTaskId(quest.Tasks[0].Id);
                cutsceneNameEnter.text = storyTask.PostSceneId;

                // The work-local toggle picks the source: local data by name when on, otherwise a
                // server read by id or name.
                if (workLocalToggle.isOn)
                    OnClickPlayLocalCutscnene();
                else
                    OnClickPlayCutscnene();
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Same flow as OnProgressGetPost, but loads the first task's pre scene.
    /// </summary>
    private void OnProgressGetPre()
    {
        try
        {
            if (Int32.TryParse(questId.text, out var questNo))
            {
                OnProgressToQuest();
                Quest quest = this.questManager.questCollection.FindQuestById(questNo);
                StoryTask storyTask = this.extendedQuestManager.StoryTasks.getStoryTaskByTaskId(quest.Tasks[0].Id);
                cutsceneNameEnter.text = storyTask.PreSceneId;
                if (workLocalToggle.isOn)
                    OnClickPlayLocalCutscnene();
                else
                    OnClickPlayCutscnene();
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Loads each area from the area data manager in list order; called once from Start after the
    /// manager is ready.
    /// </summary>
    private void PrepareAreas()
    {
        foreach (var areaData in areaDataManager.GetAreaList())
        {
            areaLoader.LoadArea(areaData);
        }
    }

    public void OnClickLoadCutsceneEditor()
    {
        SceneManager.LoadScene("CutsceneEditorSceneFixed");
    }

    /// <summary>
    /// Throws on bad data, turning the buttons back on first. Without that a failed validation
    /// would leave the screen locked.
    /// </summary>
    private void ValidateCutsceneData(CutsceneData cutsceneData)
    {
        try
        {
            // Duplicate ids are checked before requirements; the first failed check throws and the
            // later ones are skipped.
            if (cutsceneData.HasDuplicateIds())
                throw new Exception("Cutscene data has duplicate ids.");

            if (cutsceneData.HasInvalidRequirements())
                throw new Exception("Cutscene cannot finish with current requirements.");
            
            // Assert failures must throw only while the commands process their data, so a bad
            // command aborts the play. The flag is reset if an exception escapes too.
            Assert.raiseExceptions = true;
            var currentCutscene = cutsceneManager.GetCutsceneByData(cutsceneData);

            // Commands are processed in list order, so the first failing command throws and the
            // ones after it are not processed.
            currentCutscene.commandList.ForEach(command =>
            {
                command.ProcessCommandData();
            });
            Assert.raiseExceptions = false;
        }
        catch
        {
            Assert.raiseExceptions = false;
            SetButtonsInteractable(true);
            throw;
        }
    }

    /// <summary>
    /// Destroys the cutscene manager's object immediately, in this frame, before reloading this
    /// scene by name.
    /// </summary>
    public void OnClickReloadScene()
    {
        DestroyImmediate(cutsceneManager.gameObject);
        SceneManager.LoadScene("CutsceneTestScene");
    }

    /// <summary>
    /// Plays a cutscene looked up locally by the typed name; empty text returns before any state
    /// changes.
    /// </summary>
    private void OnClickPlayLocalCutscnene()
    {
        if (string.IsNullOrEmpty(cutsceneNameEnter.text))
            return;

        // Characters from earlier plays are removed before the buttons are locked, so the new
        // cutscene starts without them.
        characterManager.DestroyAllCharactersImmediate();

        SetButtonsInteractable(false);

        CutsceneData data = cutsceneManager.GetCutsceneDataByName(cutsceneNameEnter.text);
        // ValidateCutsceneData turns the buttons back on only when it throws. During playback
        // they stay off until the promise resolves.
        ValidateCutsceneData(data);
        cutsceneManager.PlayCutsceneByData(data).Then(() =>
        {
            SetButtonsInteractable(true);
        });
    }

    /// <summary>
    /// Reads a cutscene from the server: text that parses as an int, such as "42", is sent as an id
    /// query, anything else, such as "intro", as a name query.
    /// </summary>
    public void OnClickPlayCutscnene()
    {
        if (string.IsNullOrEmpty(cutsceneNameEnter.text))
            return;

        string type;
        if (int.TryParse(cutsceneNameEnter.text, out var result))
            type = "id";
        else
            type = "name";

        var query = cutsceneNameEnter.text;

        // Buttons stay locked during the request; the error callback unlocks them and logs the
        // message, and a successful read unlocks them only after playback resolves.
        SetButtonsInteractable(false);

        _cutsceneApiRequester.Read(type, query, (CutsceneData cutsceneData) =>
        {
            // Characters are cleared inside the success callback, so a failed request leaves the
            // current characters in place.
            characterManager.DestroyAllCharactersImmediate();
            ValidateCutsceneData(cutsceneData);

            cutsceneManager.PlayCutsceneByData(cutsceneData).Then(() =>
            {
                SetButtonsInteractable(true);
            });
        }, (string errorString) =>
        {
            SetButtonsInteractable(true);
            Debug.LogError(errorString);
        });
    }

    /// <summary>
    /// Plays a command list pasted as JSON from the system clipboard; bad JSON is logged and the
    /// method returns before characters are cleared.
    /// </summary>
    private void OnClickPlayRaw()
    {
        List<CutsceneCommandData> commandDataList ;

        try
        {
            commandDataList = JsonConvert.DeserializeObject<List<CutsceneCommandData>>(GUIUtility.systemCopyBuffer);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return;
        }
        
        // The clipboard commands are wrapped in a new CutsceneData with id -1 and name
        // SystemCopyBuffer so the manager can validate and play them like stored data.
        var data = new CutsceneData(-1, "SystemCopyBuffer");
        data.data = commandDataList;
        
        characterManager.DestroyAllCharactersImmediate();

        // Validation runs before the buttons are disabled, so they stay off while playback is
        // running.
        ValidateCutsceneData(data);
        
        SetButtonsInteractable(false);

        cutsceneManager.PlayCutsceneByData(data).Then(() => { SetButtonsInteractable(true); });
    }

    /// <summary>
    /// Locks or unlocks camera input and the three play buttons; the quest, editor and reload
    /// buttons are left as they are.
    /// </summary>
    private void SetButtonsInteractable(bool value)
    {
        cameraController.SetUserInteraction(value);
        playServerCutsceneButton.interactable = value;
        playLocalCutsceneButton.interactable = value;
        playRawButton.interactable = value;
    }

    /// <summary>
    /// Starts one create request per local cutscene without waiting between them; each reply or
    /// error is logged separately.
    /// </summary>
    private void SendAllDataToPanelAsCreate()
    {
        var dataList = cutsceneManager.GetCutsceneDataList();
        foreach (var cutsceneData in dataList)
        {
            _cutsceneApiRequester.Create(cutsceneData, (responseData) =>
            {
                Debug.Log(responseData);
            }, (error) =>
            {
                Debug.LogError(error);
            });
        }
    }

    private void SendAllDataToPanelAsUpdate()
    {
        var dataList = cutsceneManager.GetCutsceneDataList();
        foreach (var cutsceneData in dataList)
        {
            _cutsceneApiRequester.Update(cutsceneData, (responseData) =>
            {
                Debug.Log(responseData);
            }, (error) =>
            {
                Debug.LogError(error);
            });
        }
    }

    /// <summary>
    /// Cutscenes with commands are updated; those with an empty command list are deleted by id
    /// instead.
    /// </summary>
    private void SendAllDataToPanelAsUpdateOrDeleteIfEmpty()
    {
        var dataList = cutsceneManager.GetCutsceneDataList();
        foreach (var cutsceneData in dataList)
        {
            if (cutsceneData.data.Count > 0)
            {
                _cutsceneApiRequester.Update(cutsceneData, (responseData) =>
                {
                    Debug.Log(responseData);
                }, (error) =>
                {
                    Debug.LogError(error);
                });
            }
            else
            {
                _cutsceneApiRequester.Delete(cutsceneData.id, (responseData) =>
                {
                    Debug.Log(responseData);
                }, (error) =>
                {
                    Debug.LogError(error);
                });
            }
        }
    }
}
