using System;
using UnityEngine;

/// <summary>
/// What the build machine wrote about the build (Resources/BuildMetaInfo), such as the version
/// it generated.
/// </summary>
[Serializable]
public class BuildMetaInfo
{
    public string GeneratedVersion;

    /// <summary>The build's info, or null when the build has none.</summary>
    public static BuildMetaInfo LoadInfo()
    {
        var file = Resources.Load<TextAsset>("BuildMetaInfo");
        return file == null ? null : JsonUtility.FromJson<BuildMetaInfo>(file.text);
    }
}
