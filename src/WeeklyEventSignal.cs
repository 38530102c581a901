/// <summary>
/// Signal payloads for weekly events. The started, completed and ended signals each carry only the
/// WeeklyEventType they concern, set once in the constructor, while the refresh-UI signal carries
/// nothing.
/// </summary>
public class WeeklyEventStartedSignal
{
	public WeeklyEventType weeklyEventType;

	public WeeklyEventStartedSignal(WeeklyEventType weeklyEventType)
	{
		this.weeklyEventType = weeklyEventType;
	}
}

public class WeeklyEventCompletedSignal
{
	public WeeklyEventType weeklyEventType;

	public WeeklyEventCompletedSignal(WeeklyEventType weeklyEventType)
	{
		this.weeklyEventType = weeklyEventType;
	}
}

public class WeeklyEventEndedSignal
{
	public WeeklyEventType weeklyEventType;

	public WeeklyEventEndedSignal(WeeklyEventType weeklyEventType)
	{
		this.weeklyEventType = weeklyEventType;
	}
}

public class WeeklyEventRefreshUISignal
{
}
