/*
 * Builds runnable cutscenes from a data collection read during preload, and tracks one current
 * cutscene that can be started, paused, resumed and skipped. A lookup by name, id or data creates
 * a fresh Cutscene whose commands come from the injected factory. SetCutscene puts it in
 * currentCutscene, and StartCutscene runs it, firing CutsceneSignal(true) at the start. When the
 * start promise settles, the manager clears the slot and fires CutsceneSignal(false). Every lookup
 * dereferences the collection, so PreloadAssets must have stored it first. Inspector buttons
 * replay the last cutscene, list command states and validate every active cutscene's data.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using com.calnero.managers;
using FluxCore;
using RSG;
using System.IO;
using System;
using UnityEngine.Assertions;
using Zenject;

/// <summary>
/// Only one cutscene is tracked at a time; currentCutscene is non-null from a successful
/// SetCutscene until the start promise resolves or rejects.
/// </summary>
public sealed class CutsceneManager : ZenjectBaseManager<CutsceneManager>
{
    /// <summary>
    /// Creates one CutsceneCommand per command data entry, and gives each command a reference to
    /// the cutscene that owns it.
    /// </summary>
    [Inject]
    CutsceneCommand.Factory _cutsceneCommandFactory;

    /// <summary>
    /// Carries CutsceneSignal: true when a cutscene starts and false when the current one settles.
    /// </summary>
    [Inject]
    SignalBus _signalBus;

    public bool CutsceneLogs = false;
    /// <summary>
    /// Set by SetCutscene and never cleared on completion, so PlayLastCutscene can replay the most
    /// recently set cutscene.
    /// </summary>
    public string DebugCurrentCutsceneName = "";
    public Cutscene currentCutscene;
    public CutsceneSkipButton cutsceneSkipButton;

    // Data
    CutsceneDataCollection cutsceneDataCollection;

    #region Initialization
    protected override IEnumerator PreloadAssets()
    {
        // The callback stores the "Cutscenes" collection; GetCutsceneDataList and every lookup
        // below read this field.
        ReadCollection<CutsceneDataCollection>("Cutscenes", (collection) => { cutsceneDataCollection = collection; });
        yield return WaitForAssets();
    }

    protected override IEnumerator InitializeManager()
    {
        // Nothing else needs setting up, so the manager reports ready immediately.
        SetManagerReady();
        yield break;
    }
    #endregion

    #region Cutscene Creation

    public List<CutsceneData> GetCutsceneDataList() 
    { 
        return cutsceneDataCollection.Cutscenes;
    }

    public CutsceneData GetCutsceneDataByName(string cutsceneName)
    {
        return cutsceneDataCollection.GetCutsceneDataByName(cutsceneName);
    }

    public CutsceneData GetCutsceneDataById(int id)
    {
        return cutsceneDataCollection.GetCutsceneDataById(id);
    }

    /// <summary>
    /// Each call builds a new Cutscene instance; an unknown name gives null instead of throwing.
    /// </summary>
    public Cutscene GetCutscene(string cutsceneName)
    {
        CutsceneData cutsceneData = GetCutsceneDataByName(cutsceneName);
        if (cutsceneData != null)
        {
            return CreateCutscene(cutsceneData);
        }

        return null;
    }

    public Cutscene GetCutsceneById(int cutsceneId)
    {
        CutsceneData cutsceneData = GetCutsceneDataById(cutsceneId);
        if (cutsceneData != null)
        {
            return CreateCutscene(cutsceneData);
        }

        return null;
    }

    /// <summary>
    /// Commands are added in the order of cutsceneData.data, and each one is a new instance bound
    /// to this new cutscene. Null data throws when the name is read.
    /// </summary>
    public Cutscene CreateCutscene(CutsceneData cutsceneData)
    {
        Cutscene cutscene = new Cutscene();
        cutscene.CutsceneName = cutsceneData.name;
        cutscene.CutseneId = cutsceneData.id;

        foreach (CutsceneCommandData commandData in cutsceneData.data)
        {
            CutsceneCommand command = _cutsceneCommandFactory.Create(commandData, cutscene);
            cutscene.commandList.Add(command);
        }

        return cutscene;
    }

    #endregion

    #region Cutscene Start

    public IPromise PlayCutsceneByName(string cutsceneName)
    {
        Cutscene cutscene = GetCutscene(cutsceneName);

        if (cutscene != null)
        {
            SetCutscene(cutscene);
            return StartCutscene();
        }

        // An unknown name only logs a warning and resolves at once, so callers waiting on the
        // promise carry on as if the cutscene had played.
        Debug.LogWarning("Could not find cutscene named:" + cutsceneName);
        return Promise.Resolved();
    }

    public IPromise PlayCutsceneById(int cutsceneId)
    {
        Cutscene cutscene = GetCutsceneById(cutsceneId);

        if (cutscene != null)
        {
            SetCutscene(cutscene);
            return StartCutscene();
        }

        Debug.LogWarning("Could not find cutscene id:" + cutsceneId);
        return Promise.Resolved();
    }


    /// <summary>
    /// No null check here; CreateCutscene dereferences the data immediately.
    /// </summary>
    public IPromise PlayCutsceneByData(CutsceneData cutsceneData)
    {
        SetCutscene(GetCutsceneByData(cutsceneData));
        return StartCutscene();
    }

    public Cutscene GetCutsceneByData(CutsceneData cutsceneData)
    {
        return CreateCutscene(cutsceneData);

    }

    /// <summary>
    /// Stores the cutscene only when the slot is empty and returns false otherwise, keeping the
    /// existing one. The Play methods ignore this result, so StartCutscene then works on whichever
    /// cutscene is already current.
    /// </summary>
    public bool SetCutscene(Cutscene cutscene)
    {
        if (currentCutscene == null)
        {
            currentCutscene = cutscene;
            DebugCurrentCutsceneName = cutscene.CutsceneName;
            return true;
        }

        return false;

    }

    private IPromise StartCutscene()
    {
        // Only an Idle cutscene is started. Any other state gives a rejected promise, with the
        // message carried in the exception's Source.
        if (currentCutscene.CurrentState == Cutscene.State.Idle)
        {
            Debug.Log("CutsceneManager cutscene started : " + currentCutscene.CutsceneName);
            _signalBus.Fire(new CutsceneSignal(true));
             
            var promise = currentCutscene.Start();
            // Finally runs on both resolve and reject, so the slot is cleared either way. Callers
            // get the original promise, not the one Finally returns.
            promise.Finally(OnCutsceneComplete);

            return promise;
        }

        return Promise.Rejected(new System.Exception() { Source = "CutsceneManager.StartCutscene Current CutsceneState is not Idle" } );
    }

    private void OnCutsceneComplete()
    {
        Debug.Log("CutScene Completed");
        // Emptying the slot lets the next SetCutscene succeed.
        currentCutscene = null;
        _signalBus.Fire(new CutsceneSignal(false));
    }

    #endregion
    
    #region Cutscene Pause/Resume

    /// <summary>
    /// Pausing is allowed only from Started; returns false when no cutscene is current or it is in
    /// any other state.
    /// </summary>
    public bool PauseCutscene()
    {
        if (currentCutscene == null)
        {
            return false;
        }

        if (currentCutscene.CurrentState == Cutscene.State.Started)
        {
            Debug.Log("CutsceneManager cutscene paused : " + currentCutscene.CutsceneName);
            currentCutscene.Pause();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resuming is allowed only from Paused; returns false otherwise, and also when no cutscene is
    /// current.
    /// </summary>
    public bool ResumeCutscene()
    {
        if (currentCutscene == null)
        {
            return false;
        }

        if (currentCutscene.CurrentState == Cutscene.State.Paused)
        {
            Debug.Log("CutsceneManager cutscene resumed : " + currentCutscene.CutsceneName);
            currentCutscene.Resume();
            return true;
        }

        return false;
    }
    
    #endregion

    #region Cutscene Skip

    [NaughtyAttributes.Button]
    public void SkipCutscene()
    {
        // Logs the skip action with the cutscene id before skipping; expects a current cutscene to
        // be set.
        LogManager.LogAction(200103, currentCutscene.CutseneId);
        currentCutscene.Skip();
    }

    #endregion

    #region Helper Functions

    [NaughtyAttributes.Button]
    public void PlayLastCutscene()
    {
        PlayCutsceneByName(DebugCurrentCutsceneName);
    }

    /// <summary>
    /// True from a successful SetCutscene until the start promise settles.
    /// </summary>
    public bool IsAnyCutsceneRunning()
    {
        return currentCutscene != null;
    }

    [NaughtyAttributes.Button]
    void ListNotFinishedCommands()
    {
        if (currentCutscene != null)
        {
            foreach (CutsceneCommand command in currentCutscene.commandList)
            {
                // Only commands still in the Started state are reported.
                if (command.CurrentState == CutsceneCommand.State.Started)
                {
                    Debug.Log(command.commandData.id + ". " + command.commandData.commandName + " not finished.");
                }
            }
        }
    }

    [NaughtyAttributes.Button]
    void ListCurrentStateOfCommands()
    {
        if (currentCutscene != null)
        {
            foreach (CutsceneCommand command in currentCutscene.commandList)
            {

                Debug.Log(command.commandData.id + ". " + command.commandData.commandName + " " + command.CurrentState);
            }
        }
    }
    #endregion

    #region Cutscene Validation

    /// <summary>
    /// Turns failed assertions into exceptions and switches off factory-time processing. Each
    /// command is then processed explicitly inside try/catch, so one bad command is logged with its
    /// cutscene, id and name while the rest are still checked.
    /// </summary>
    [NaughtyAttributes.Button]
    private void ParseValidation()
    {
        Assert.raiseExceptions = true;
        CutsceneCommand.Factory.ProcessCommandData = false;

        foreach (CutsceneData cutsceneData in cutsceneDataCollection.Cutscenes)
        {
            // Cutscenes whose status is "0" are excluded from validation.
            if (cutsceneData.status == "0") continue;

            Cutscene cutscene = CreateCutscene(cutsceneData);

            foreach (CutsceneCommand cutsceneCommand in cutscene.commandList)
            {
                try
                {
                    cutsceneCommand.ProcessCommandData();
                }
                catch (Exception e)
                {
                    Debug.LogError(
                        cutsceneCommand.cutsceneName +
                        " id:" +
                        cutsceneCommand.commandData.id +
                        " command:" +
                        cutsceneCommand.commandData.commandName +
                        " failed to process validation.\n" +
                        e
                        );
                }
            }
        }

        // Restores the factory flag and assertion mode used during normal play.
        CutsceneCommand.Factory.ProcessCommandData = true;
        Assert.raiseExceptions = false;
    }

    /// <summary>
    /// Reports the first failing check per active cutscene, either duplicate ids or requirements
    /// that cannot be completed, and then moves on to the next cutscene.
    /// </summary>
    [NaughtyAttributes.Button]
    private void RequirementValidation()
    {
        CutsceneCommand.Factory.ProcessCommandData = false;

        foreach (CutsceneData cutsceneData in cutsceneDataCollection.Cutscenes)
        {
            if (cutsceneData.status == "0") continue;

            if (cutsceneData.HasDuplicateIdsWithRequirements())
            {
                Debug.LogError(cutsceneData.name + " has duplicate id's.");
                continue;
            }

            if (cutsceneData.HasInvalidRequirements())
            {
                Debug.LogError(cutsceneData.name + " cannot complete their requirements.");
                continue;
            }

            Cutscene cutscene = CreateCutscene(cutsceneData);


        }

        CutsceneCommand.Factory.ProcessCommandData = true;
    }

    #endregion
}
