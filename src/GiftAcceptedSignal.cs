/// <summary>
/// Fired when the player accepts a life a friend sent.
/// </summary>
public class GiftAcceptedSignal
{
}
