/*
 * Grants unlimited lives to a player who has been away long enough. At initialization it compares
 * the stored last-seen server time with the current server time. Then it overwrites the stored
 * time with the current one, so the gap is measured from the latest session. Pausing and quitting
 * also store the time, so the gap starts when the player left, not when the game last started.
 */
using System;
using System.Collections;
using com.calnero.managers;
using com.calnero.managers.exchangeManager;
using FluxCore.Adaptors;
using UnityEngine;
using Zenject;

/// <summary>
/// Welcomes back a player who stayed away for "Comeback.Interval" seconds (7 days by default) with
/// unlimited lives for "Comeback.Duration" minutes. While cheats are allowed the comeback cheat's
/// interval and duration apply instead.
/// </summary>
public class ComebackManager : ZenjectBaseManager<ComebackManager>
{
    [Inject] private GameConfigurationManager _configurationManager;
    [Inject] private ExchangeManager _exchangeManager;
    [Inject] private com.calnero.managers.cheatManager.CheatManager _cheatManager;

    private const string LastSeenKey = "Comeback.LastSeen";
    private const string ComebackCheat = "ComebackCheat";
    private const string ComebackCheatInterval = "ComebackCheatInterval";
    private const string ComebackCheatDuration = "ComebackCheatDuration";

    protected override bool IsUseAssetLoader => false;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _configurationManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        // The default interval is 7 × 24 × 60 × 60 = 604800 seconds. The default duration is 60
        // minutes.
        var interval = _configurationManager.GetIntConfiguration("Comeback.Interval", 7 * 24 * 60 * 60);
        var duration = _configurationManager.GetIntConfiguration("Comeback.Duration", 60);
        // GetInt returns 0 for a missing key, so the cheat is on only when its flag was set to 1.
        if (_cheatManager.CanCheat() && PlayerPrefs.GetInt(ComebackCheat) == 1)
        {
            // A missing cheat key reads as 0. An interval of 0 grants the reward on every start
            // after the first.
            interval = PlayerPrefs.GetInt(ComebackCheatInterval);
            duration = PlayerPrefs.GetInt(ComebackCheatDuration);
        }

        // On a first run no time is stored yet, so nothing is granted.
        if (PlayerPrefs.HasKey(LastSeenKey))
        {
            // The time is stored as the string form of DateTime.ToBinary, which is the format
            // SaveData writes.
            var lastSeen = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(LastSeenKey)));
            // Duration is in minutes and the exchange takes seconds. The default 60 minutes
            // commits 3600 seconds of unlimited lives.
            if ((Timestamp.GetServerDateTime() - lastSeen).TotalSeconds >= interval)
                _exchangeManager.CommitExchange(new ExchangeData(ExchangeType.Utility, (int)UnlimitedType.Life, duration * 60));
        }
        // The time is written only after the check. Writing it before would always make the gap
        // zero.
        SaveData();
        SetManagerReady();
        yield break;
    }

    /// <summary>Remembers when the player was last in the game.</summary>
    protected override void SaveData(bool isImmediate = false)
    {
        PlayerPrefs.SetString(LastSeenKey, Timestamp.GetServerDateTime().ToBinary().ToString());
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only pausing stores the time, not resuming.
        if (pauseStatus)
            Save();
    }

    private void OnApplicationQuit()
    {
        Save();
    }
}
