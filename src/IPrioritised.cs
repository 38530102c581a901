/// <summary>
/// An entry picked before those of lower priority.
/// </summary>
public interface IPrioritised
{
    int GetPriority();
}
