/// <summary>
/// Marks a cutscene command that still plays normally while its cutscene is skipped.
/// </summary>
public interface INotSkipableCommand
{
}
