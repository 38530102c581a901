/// <summary>
/// Fired when the tournament data can be reached again on the game's server.
/// </summary>
public class TournamentOnlineSignal
{
}
