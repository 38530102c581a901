/// <summary>
/// Keeps which seats of the café are taken.
/// </summary>
public class SeatingManager
{
}
