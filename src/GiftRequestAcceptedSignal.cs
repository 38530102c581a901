/// <summary>Fired when the player accepts a friend's gift request.</summary>
public class GiftRequestAcceptedSignal
{
}
