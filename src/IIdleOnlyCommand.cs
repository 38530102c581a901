/// <summary>
/// Marks a cutscene command written for a character's idle cutscenes, such as a random walk or a
/// reaction to a tap.
/// </summary>
public interface IIdleOnlyCommand
{
}
