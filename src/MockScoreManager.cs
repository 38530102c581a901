/*
 * Holds the player's level from the "Common" data record and guards level-ups with a PlayerPrefs
 * commit key. IncreaseAndCommitLevel writes only the next level into PlayerPrefs and leaves the
 * record's Level as it was. Submit, which also runs at initialization, copies a higher committed
 * value into the record through Sync. The key is deleted once the record holds that value.
 */
using System;
using System.Collections;
using FluxCore.Adaptors;
using FluxCore.DataGenerator;
using UnityEngine;
using com.calnero.managers;
using com.calnero.RateApp;
using Zenject;

public sealed class MockScoreManager : ZenjectBaseManager<MockScoreManager>
{
    [Inject] private DataManager _dataManager;
    [Inject] private RateAppManager _rateAppManager;
    private FluxCommonData _fluxCommonData;

    private string playerPrefKey = "LEVEL_COMMIT";

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _dataManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        _fluxCommonData = _dataManager.GetData<FluxCommonData>("Common");
        Submit();
        SetManagerReady();

        yield break;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so the level is overwritten only by a
    /// positive commit. The record is saved either way, and the key is then cleared.
    /// </summary>
    private void Sync()
    {
        _fluxCommonData = _dataManager.GetData<FluxCommonData>("Common");
        var commitedLevel = PlayerPrefs.GetInt(playerPrefKey);

        if(commitedLevel > 0)
            _fluxCommonData.Level = PlayerPrefs.GetInt(playerPrefKey);

        _dataManager.SetData("Common", _fluxCommonData);
        PlayerPrefs.DeleteKey(playerPrefKey);
    }

    /// <summary>
    /// Returns 0 until initialization has fetched the record.
    /// </summary>
    public int GetLevel()
    {
        return _fluxCommonData == null ? 0 : _fluxCommonData.Level;
    }

    /// <summary>
    /// Builds on the larger of the commit and the record. With commit 0 and level 12 it stores 13,
    /// and a second call stores 14 because the max then takes the commit.
    /// </summary>
    public void IncreaseAndCommitLevel()
    {
        if(_fluxCommonData == null)
            return;

        var commitedLevel = PlayerPrefs.GetInt(playerPrefKey);
        var trueLevel = _fluxCommonData.Level;
        var maxLevel = Math.Max(commitedLevel, trueLevel);
        maxLevel++;

        PlayerPrefs.SetInt(playerPrefKey, maxLevel);
        _rateAppManager.TriggerAction(RateAppHandler.TriggerLevelUp);
    }

    /// <summary>
    /// With commit 13 and level 12, Sync raises the record to 13. With no commit or an equal one,
    /// the key is simply deleted.
    /// </summary>
    public void Submit()
    {
        if (_fluxCommonData == null)
            return;

        var commitedLevel = PlayerPrefs.GetInt(playerPrefKey);
        var maxLevel = Math.Max(commitedLevel, _fluxCommonData.Level);
        PlayerPrefs.SetInt(playerPrefKey, maxLevel);

        if (_fluxCommonData.Level < maxLevel)
        {
            Sync();
        }else
        {
            PlayerPrefs.DeleteKey(playerPrefKey);
        }
    }

    public void ClearPlayerPrefData()
    {
        PlayerPrefs.DeleteKey(playerPrefKey);
    }

    /// <summary>
    /// Sets both the key and the record, and Sync then persists the record and clears the key.
    /// </summary>
    public void SetLevelCheat(int levelToSet)
    {
        PlayerPrefs.SetInt(playerPrefKey, levelToSet);
        _fluxCommonData.Level = levelToSet;
        Sync();
    }
}
