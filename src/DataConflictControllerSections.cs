using System.Collections.Generic;

public partial class DataConflictController
{
    /// <summary>The section under key as T, or null when it is missing or of another class.</summary>
    private static T GetData<T>(Dictionary<string, SerializableData> data, string key) where T : SerializableData
    {
        return data != null && data.TryGetValue(key, out var section) ? section as T : null;
    }
}
