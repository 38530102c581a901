/// <summary>
/// Why the player chooses between local and remote progress: the account being connected is
/// merged into this one, switched to, or registered.
/// </summary>
public enum SelectionPopUpTypes
{
    Merge,
    Switch,
    Register
}
