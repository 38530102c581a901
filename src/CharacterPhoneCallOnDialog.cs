using UnityEngine;

/// <summary>
/// Puts the character on the phone for a phone dialog, through the animator's Phone flag.
/// </summary>
public class CharacterPhoneCallOnDialog : MonoBehaviour
{
    public void SetPhoneState(bool isOnPhone)
    {
        GetComponent<Animator>().SetBool("Phone", isOnPhone);
    }
}
