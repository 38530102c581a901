/// <summary>
/// Fired by UnlimitedTypeManager when a period of unlimited use is activated.
/// </summary>
public class UnlimitedTypeActivatedSignal
{
}
