/*
 * Keeps the count of NPC-given lives waiting in the inbox and refills it on a timer, mirroring
 * each value in PlayerPrefs. InitializeManager restores the stored count and received flag and
 * sets the refill interval in seconds, or reads it from a cheat setting. IsRewardReady compares
 * server time with the stored start time to either refill or report the waiting lives. The NPC
 * inbox row lowers the count as lives are claimed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FluxCore.Adaptors;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.calnero.managers.cheatManager;
using Zenject;
using com.calnero.managers;

public class InboxLifeManager : ZenjectBaseManager<InboxLifeManager>
{
    [Inject]
    private CheatManager _cheatManager;

    private const string NPCInboxLifeBeginTime = "NPCInboxLifeBeginTime";
    private const string NPCInboxLifeCount = "NPCInboxLifeCount";
    private const string NPCInboxLifeCheat = "NPCInboxLifeCheat";
    private const string NPCInboxLifeCheatInterval = "NPCInboxLifeCheatInterval";
    private const string NPCInboxLifeRecieved = "NPCInboxLifeRecieved";
    private const int MaxGivenLifeCount = 2;

    private int _interval;
    private int _remainingLifeCount;
    
    private bool _messsageRecieved;

    /// <summary>
    /// Each set writes through to PlayerPrefs, so the value survives restarts. The load in
    /// InitializeManager writes the same value back.
    /// </summary>
    public int RemainingLifeCount
    {
        get { return _remainingLifeCount; }
        set
        {
            _remainingLifeCount = value;
            PlayerPrefs.SetInt(NPCInboxLifeCount, _remainingLifeCount);
        }
    }

    public bool MessageRecieved
    {
        get { return _messsageRecieved; }
        set
        {
            _messsageRecieved = value;
            if (_messsageRecieved)
            {
                PlayerPrefs.SetInt(NPCInboxLifeRecieved, 1);
            }
            else
            {
                PlayerPrefs.SetInt(NPCInboxLifeRecieved, 0);
            }
        }
    }

    protected override IEnumerator InitializeManager()
    {
        _interval = 172800;
        if (PlayerPrefs.HasKey(NPCInboxLifeCount))
        {
            RemainingLifeCount = PlayerPrefs.GetInt(NPCInboxLifeCount);
        }

        if (PlayerPrefs.HasKey(NPCInboxLifeRecieved))
        {
            MessageRecieved = PlayerPrefs.GetInt(NPCInboxLifeRecieved) == 1;
        }

        if (_cheatManager.CanCheat() && PlayerPrefs.GetInt(NPCInboxLifeCheat) == 1)
        {
            // A missing interval key reads as 0, so any non-negative elapsed time then counts as
            // due.
            _interval = PlayerPrefs.GetInt(NPCInboxLifeCheatInterval);
        }

        SetManagerReady();
        yield break;
    }

    private DateTime GetLastLoginTime()
    {
        // The start time is stored as the DateTime.ToBinary value, written as a decimal string.
        var binaryTime = Int64.Parse(PlayerPrefs.GetString(NPCInboxLifeBeginTime));
        return DateTime.FromBinary(binaryTime);
    }

    public void SetLastLoginTime(DateTime currentDateTime)
    {
        PlayerPrefs.SetString(NPCInboxLifeBeginTime, currentDateTime.ToBinary().ToString());
    }

    /// <summary>
    /// Has side effects. The first call only stores the start time and returns false. Once the
    /// interval has passed, it refills to MaxGivenLifeCount, marks the message received and
    /// restarts the clock. A refill replaces the count rather than adding to it, so 1 waiting life
    /// becomes 2, not 3. Before the interval passes, it returns true while any life is waiting.
    /// </summary>
    public bool IsRewardReady()
    {
        if (RemainingLifeCount <= MaxGivenLifeCount)
        {
            var currentDateTime = Timestamp.GetServerDateTime();
            if (PlayerPrefs.HasKey(NPCInboxLifeBeginTime))
            {
                var lastLoginDateTime = GetLastLoginTime();

                if ((currentDateTime - lastLoginDateTime).TotalSeconds >= _interval)
                {
                    RemainingLifeCount = MaxGivenLifeCount;
                    MessageRecieved = true;
                    SetLastLoginTime(currentDateTime);
                    return true;
                }
                else
                {
                    if (RemainingLifeCount > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            SetLastLoginTime(currentDateTime);
            return false;
        }
        return false;
    }
}
