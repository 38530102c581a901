/// <summary>
/// The kinds of locator groups the map holds.
/// </summary>
public class LocatorTypeDefinitions
{
    public enum LocatorGroupTypes
    {
        /// <summary>Places at a map item where characters sit or stand.</summary>
        ItemLocators,
        /// <summary>Where customers and leaving characters come in and go out.</summary>
        AISpawnLocators
    }
}
