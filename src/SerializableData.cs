/// <summary>
/// One section of the player's save data (common, inventory, quests...), kept by DataManager under
/// its section key. Sections are stored as JSON that names their class, so a stored section loads
/// back as the same class.
/// </summary>
public abstract class SerializableData
{
}
