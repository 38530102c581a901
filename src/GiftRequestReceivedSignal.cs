/// <summary>Fired when gift request messages arrive.</summary>
public class GiftRequestReceivedSignal
{
}
