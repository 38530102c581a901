using com.calnero.sounds;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Music of the match-3 scene: the winning tune once the goals are met, silence when the
    /// success popup opens. Plays only while music is on.
    /// </summary>
    public class Match3MusicComponent : MonoBehaviour
    {
        [Inject] private SoundManager _soundManager;

        public AudioSource musicSource;
        public AudioClip winningClip;

        public void OnWinning()
        {
            musicSource.clip = winningClip;
            if (_soundManager.MusicEnable)
            {
                musicSource.Play();
            }
        }

        public void OnLevelSuccess()
        {
            musicSource.Stop();
        }
    }
}
