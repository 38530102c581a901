/// <summary>
/// Fired once after life requests went to a list of friends.
/// </summary>
public class GiftSendAllSignal
{
}
