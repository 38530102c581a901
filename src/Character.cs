using com.calnero.sounds;
using UnityEngine;

/// <summary>
/// A person in the café. Its animator states play the character's sounds through it.
/// </summary>
public class Character : MonoBehaviour
{
    private SoundManager _soundManager;

    public void PlaySound(string soundId)
    {
        // Characters come from plain prefab instances, so the project's sound manager is found
        // rather than injected.
        if (_soundManager == null)
            _soundManager = FindObjectOfType<SoundManager>();
        _soundManager.PlaySound(soundId);
    }
}
