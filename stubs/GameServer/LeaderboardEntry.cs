// Part of the game-server stand-in (see MamutServer): a leaderboard entry as the server keeps it.
namespace GameServer
{
    /// <summary>A player's place on a leaderboard: their score and when they joined (seconds since 1970).</summary>
    public class LeaderboardEntry
    {
        public string AppUid;
        public int Score;
        public long JoinTime;
    }
}
