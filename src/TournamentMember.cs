using System;

/// <summary>
/// One player on a tournament leaderboard: their user id, score and join time (server seconds).
/// </summary>
[Serializable]
public class TournamentMember
{
    public string userId;
    public int score;
    public int joinTime;
}
