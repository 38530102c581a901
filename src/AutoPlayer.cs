using UnityEngine;

/// <summary>
/// Auto player started by the auto-play cheats. While it runs with match-3, the match-3 scene plays
/// levels by itself (AutoPlayManager); with RunAfterSceneLoad it stays running across scene loads.
/// ItemIndex is the item picked in skin selections for promo runs: 0 picks at random, 1 to 3 pick
/// that item.
/// </summary>
public class AutoPlayer : MonoBehaviour
{
    /// <summary>
    /// Number of items a skin selection offers.
    /// </summary>
    private const int ItemCount = 3;

    public static int ItemIndex;
    public static bool RunWithMatch3;
    public static bool RunAfterSceneLoad;

    public static bool IsRunning { get; private set; }

    public void Run()
    {
        IsRunning = true;
        if (RunAfterSceneLoad)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    void OnDestroy()
    {
        IsRunning = false;
    }

    /// <summary>
    /// Index of the item to pick, from 0.
    /// </summary>
    public static int GetItemIndex()
    {
        return ItemIndex > 0 ? ItemIndex - 1 : Random.Range(0, ItemCount);
    }
}
