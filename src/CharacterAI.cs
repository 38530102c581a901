using UnityEngine;

/// <summary>
/// The behaviour of a character; cutscene and customer characters extend it.
/// </summary>
public class CharacterAI : MonoBehaviour
{
    private static readonly string[] SitStates = { "Sit", "SitEat", "SitSpeak", "SitHandRaise" };

    /// <summary>
    /// Sitting is read from the animator: the character is in one of the seated states.
    /// </summary>
    public bool IsSitting()
    {
        var state = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        return System.Array.Exists(SitStates, state.IsName);
    }
}
