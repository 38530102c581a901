/// <summary>
/// A timed task: paid with X stars, then done after a wait of Y minutes.
/// </summary>
public class PayXStarWaitYMinute : PayXStar
{
    public const string YParameterName = "Y";
}
