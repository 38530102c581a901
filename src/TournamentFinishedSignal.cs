/// <summary>
/// Fired when the running tournament ends.
/// </summary>
public class TournamentFinishedSignal
{
}
