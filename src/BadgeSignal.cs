/// <summary>Fired by BadgeManager when a badge is added or cleared.</summary>
public class BadgeSignal
{
}
