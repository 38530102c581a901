using UnityEngine;

/// <summary>
/// Counts the app's launches; made once at startup, it adds this one to the kept count.
/// </summary>
public class SessionCounter
{
    private const string PrefSessionCount = "SessionCount";

    public SessionCounter()
    {
        PlayerPrefs.SetInt(PrefSessionCount, PlayerPrefs.GetInt(PrefSessionCount) + 1);
        PlayerPrefs.Save();
    }
}
