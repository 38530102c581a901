/// <summary>Fired when gift messages arrive.</summary>
public class GiftReceivedSignal
{
}
