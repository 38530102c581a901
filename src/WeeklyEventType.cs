/// <summary>
/// The recurring weekly events.
/// </summary>
public enum WeeklyEventType
{
    DeliveryEvent,
    OrangeEvent
}
