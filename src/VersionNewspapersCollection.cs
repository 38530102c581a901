/*
 * Holds a serialized list of newspapers keyed by app version and picks the newest one whose
 * version falls inside a range. In the editor, OnValidate turns each version string into an
 * integer bundle number and sorts the list by it, and CheckAvailableVersionReward compares the
 * range against those numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VersionNewspapersCollection : ScriptableObject
{
    public List<VersionNewspaper> VersionNewspapers;

    public VersionNewspaper CheckAvailableVersionReward(Version minVersion, Version maxVersion)
    {
        // Packs a version into one integer, so 1.2.3 becomes 1002003, the same encoding OnValidate
        // stores in BundleVersion.
        int minBundleVersion = minVersion.Major * 1000 * 1000 + minVersion.Minor * 1000 + minVersion.Build;
        int maxBundleVersion = maxVersion.Major * 1000 * 1000 + maxVersion.Minor * 1000 + maxVersion.Build;
        var newspapers = VersionNewspapers.Where(versionNewspaper =>
        {
            // The lower bound is exclusive and the upper inclusive; the highest match is returned,
            // or null when none fall in range.
            return versionNewspaper.BundleVersion <= maxBundleVersion && versionNewspaper.BundleVersion > minBundleVersion;
        });
        var orderedNewspapers = newspapers.OrderBy(versionNewspaper => versionNewspaper.BundleVersion);

        return orderedNewspapers.LastOrDefault();
    }

    private void OnValidate()
    {
        for (int i = 0; i < VersionNewspapers.Count; ++i)
        {
            try
            {
                Version v = new Version(VersionNewspapers[i].Version);
                VersionNewspapers[i].BundleVersion = v.Major * 1000 * 1000 + v.Minor * 1000 + v.Build;
            }
            catch
            {
                // A string that fails to parse keeps its previous BundleVersion and is only
                // reported.
                Debug.LogError("VersionNewspapersCollection " + VersionNewspapers[i].Version + " is not a valid version.");
            }
        }

        VersionNewspapers.Sort((a, b) => { return a.CompareTo(b); });
    }
}

[Serializable]
public class VersionNewspaper : IComparable<VersionNewspaper>
{
    public string Version;
    public int BundleVersion;
    public int NewspaperId;

    public int CompareTo(VersionNewspaper other)
    {
        return BundleVersion.CompareTo(other.BundleVersion);
    }
}
