/// <summary>
/// Fired when the game's server cannot be reached, so tournament data cannot be refreshed.
/// </summary>
public class TournamentOfflineSignal
{
}
