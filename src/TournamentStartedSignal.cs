/// <summary>
/// Fired when a new tournament starts.
/// </summary>
public class TournamentStartedSignal
{
}
