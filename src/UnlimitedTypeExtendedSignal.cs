/// <summary>
/// Fired by UnlimitedTypeManager when a period of unlimited use is extended.
/// </summary>
public class UnlimitedTypeExtendedSignal
{
}
