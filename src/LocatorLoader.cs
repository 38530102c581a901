/// <summary>
/// Finds the named locators of the loaded map areas.
/// </summary>
public class LocatorLoader
{
}
