/// <summary>
/// Loads the areas of the map into the main scene.
/// </summary>
public class AreaLoader
{
}
