using System.Collections;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Turns Firebase analytics on once its dependencies are checked; without them it stays off.
/// </summary>
public class FirebaseInit : MonoBehaviour
{
    private IEnumerator Start()
    {
        var check = FirebaseApp.CheckAndFixDependenciesAsync();
        yield return new WaitUntil(() => check.IsCompleted);
        if (check.Result == DependencyStatus.Available)
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        else
            Debug.LogError("Firebase dependencies are not available: " + check.Result);
    }
}
