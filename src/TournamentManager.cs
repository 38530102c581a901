using System.Collections;
using System.Linq;
using com.calnero.managers;
using FluxCore;
using FluxCore.Adaptors;
using GameServer;
using RSG;
using UnityEngine;
using Zenject;

/// <summary>
/// The recurring tournament: one starts every "Tournament.Period" seconds of server time (shifted
/// by "Tournament.Offset") and runs for "Tournament.Duration" seconds. Players join it on the
/// game's server, where level wins add to their score on its leaderboard. The tournament the
/// player joined is remembered until its results have been shown.
/// </summary>
public class TournamentManager : ZenjectBaseManager<TournamentManager>
{
    [Inject] private GameConfigurationManager _configurationManager;
    [Inject] private FluxManager _fluxManager;
    [Inject] private SignalBus _signalBus;

    private const string JoinedIdKey = "Tournament.JoinedId";

    private int _period;
    private int _duration;
    private int _offset;
    private int _knownEventId;
    private bool _knownActive;

    protected override bool IsUseAssetLoader => false;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _configurationManager.IsReady() && _fluxManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        _period = _configurationManager.GetIntConfiguration("Tournament.Period", 7 * 24 * 60 * 60);
        _duration = _configurationManager.GetIntConfiguration("Tournament.Duration", 3 * 24 * 60 * 60);
        _offset = _configurationManager.GetIntConfiguration("Tournament.Offset", 0);
        _knownEventId = GetTournamentEventId();
        _knownActive = IsTournamentActive();
        SetManagerReady();
        yield break;
    }

    private long Now
    {
        get { return Timestamp.GetServerTimeInSeconds(); }
    }

    private long StartOf(int eventId)
    {
        return _offset + (long)eventId * _period;
    }

    public int GetTournamentEventId()
    {
        return (int)((Now - _offset) / _period);
    }

    public bool IsTournamentActive()
    {
        return Now < StartOf(GetTournamentEventId()) + _duration;
    }

    /// <summary>Seconds until the running tournament ends; 0 when none runs.</summary>
    public int GetRemainingTime()
    {
        return IsTournamentActive() ? (int)(StartOf(GetTournamentEventId()) + _duration - Now) : 0;
    }

    /// <summary>Seconds until the next tournament starts.</summary>
    public int GetNextRemainingTime()
    {
        return (int)(StartOf(GetTournamentEventId() + 1) - Now);
    }

    public int GetTournamentMemberCapacity()
    {
        return _configurationManager.GetIntConfiguration("Tournament.MemberCapacity", 10);
    }

    public bool IsJoined()
    {
        return IsTournamentActive() && PlayerPrefs.GetInt(JoinedIdKey, -1) == GetTournamentEventId();
    }

    /// <summary>The leaderboard of the tournament the player joined, else of the current one.</summary>
    public string GetTournamentLeaderboardId()
    {
        return "Tournament." + PlayerPrefs.GetInt(JoinedIdKey, GetTournamentEventId());
    }

    /// <summary>Whether the player joined a tournament that has finished and not seen its results.</summary>
    public bool HasUnseenResults()
    {
        var joinedId = PlayerPrefs.GetInt(JoinedIdKey, -1);
        return joinedId >= 0 && !(joinedId == GetTournamentEventId() && IsTournamentActive());
    }

    /// <summary>Joins the running tournament on the server; fails while offline.</summary>
    public IPromise JoinTournament()
    {
        if (!_fluxManager.IsOnline)
        {
            _signalBus.Fire(new TournamentOfflineSignal());
            return Promise.Rejected(new System.Exception("The tournament cannot be joined offline."));
        }
        PlayerPrefs.SetInt(JoinedIdKey, GetTournamentEventId());
        MamutServer.JoinLeaderboard(GetTournamentLeaderboardId(), _fluxManager.GetFluxAppUID());
        _signalBus.Fire(new TournamentJoinedSignal());
        return Promise.Resolved();
    }

    public void AddScore(int amount)
    {
        MamutServer.AddLeaderboardScore(GetTournamentLeaderboardId(), _fluxManager.GetFluxAppUID(), amount);
    }

    /// <summary>The leaderboard's players, best score first; players who tie keep their join order.</summary>
    public IPromise<TournamentMembers> GetTournamentMembers(string leaderboardId, bool isCurrent)
    {
        if (!_fluxManager.IsOnline)
        {
            _signalBus.Fire(new TournamentOfflineSignal());
            var offline = new Promise<TournamentMembers>();
            offline.Reject(new System.Exception("The leaderboard cannot be read offline."));
            return offline;
        }
        _signalBus.Fire(new TournamentOnlineSignal());
        var members = new TournamentMembers();
        members.members = MamutServer.GetLeaderboard(leaderboardId)
            .OrderByDescending(e => e.Score).ThenBy(e => e.JoinTime)
            .Take(GetTournamentMemberCapacity())
            .Select(e => new TournamentMember { userId = e.AppUid, score = e.Score, joinTime = (int)e.JoinTime })
            .ToList();
        return Promise<TournamentMembers>.Resolved(members);
    }

    /// <summary>Forgets the joined tournament once its results were shown.</summary>
    public void ClearTournamentUserData()
    {
        PlayerPrefs.DeleteKey(JoinedIdKey);
    }

    /// <summary>Tells the listeners when a tournament has finished or a new one has started.</summary>
    public void RefreshTournament()
    {
        var eventId = GetTournamentEventId();
        var active = IsTournamentActive();
        if (_knownActive && (!active || eventId != _knownEventId))
            _signalBus.Fire(new TournamentFinishedSignal());
        if (active && (!_knownActive || eventId != _knownEventId))
            _signalBus.Fire(new TournamentStartedSignal());
        _knownEventId = eventId;
        _knownActive = active;
    }

    private void Update()
    {
        if (IsReady())
            RefreshTournament();
    }
}
