/// <summary>
/// Fired when the player joins the running tournament.
/// </summary>
public class TournamentJoinedSignal
{
}
