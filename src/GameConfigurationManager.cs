/*
 * Loads the "Settings" collection into a name-to-string dictionary before the manager reports
 * ready, and answers typed lookups from it. Each getter parses on demand with the invariant
 * culture and falls back to the caller's default.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using com.calnero.managers;

/// <summary>
/// Gives the game's tunable settings, read from the "Settings" collection. A key that is missing,
/// or whose value does not parse as the asked type, answers the caller's default.
/// </summary>
public class GameConfigurationManager : ZenjectBaseManager<GameConfigurationManager>
{
    private const string CollectionName = "Settings";

    private readonly Dictionary<string, string> _configurations = new Dictionary<string, string>();

    protected override IEnumerator InitializeManager()
    {
        ReadCollection<GameConfigurationCollection>(CollectionName, collection =>
        {
            // A missing collection or list leaves the dictionary empty, so every getter returns
            // its default.
            if (collection == null || collection.Configurations == null)
                return;
            foreach (var entity in collection.Configurations)
                _configurations[entity.name] = entity.value;
        });
        yield return WaitForAssets();
        SetManagerReady();
    }

    public int GetIntConfiguration(string key, int defaultValue = 0)
    {
        // Stored values must be plain integers. For example, "1.5" or an empty value returns
        // defaultValue.
        return _configurations.TryGetValue(key, out var value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result)
            ? result
            : defaultValue;
    }

    public float GetFloatConfiguration(string key, float defaultValue)
    {
        // Under the invariant culture "1.5" reads as 1.5 on every device, while "1,5" falls back
        // to the default.
        return _configurations.TryGetValue(key, out var value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result)
            ? result
            : defaultValue;
    }

    public string GetStringConfiguration(string key, string defaultValue)
    {
        // Returns the raw string with no parsing, so an empty stored value is returned as empty,
        // not as the default.
        return _configurations.TryGetValue(key, out var value) ? value : defaultValue;
    }
}
