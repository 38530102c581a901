using com.calnero.sounds;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// One sound effect of a match-3 view. Plays only while sounds are on.
    /// </summary>
    public class Match3SoundComponent : MonoBehaviour
    {
        [Inject] private SoundManager _soundManager;

        public AudioSource audioSource;

        public void PlayAudio()
        {
            if (_soundManager.SoundEnable)
            {
                audioSource.Play();
            }
        }
    }
}
