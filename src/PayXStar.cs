using com.calnero.core.objective;

/// <summary>
/// A task done by paying X stars.
/// </summary>
public class PayXStar : ActiveTask
{
    public const string XParameterName = "X";
}
