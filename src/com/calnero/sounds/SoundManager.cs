using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace com.calnero.sounds
{
    /// <summary>
    /// Plays the game's sound effects by id (clips under Resources/Sounds) and keeps the player's
    /// sound and music settings between sessions; a change of either setting is signalled.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private const string SoundKey = "SoundEnable";
        private const string MusicKey = "MusicEnable";
        private const string SoundPath = "Sounds/";

        [Inject] private SignalBus _signalBus;

        private readonly Dictionary<string, AudioSource> _sources = new Dictionary<string, AudioSource>();

        public bool SoundEnable
        {
            get { return PlayerPrefs.GetInt(SoundKey, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(SoundKey, value ? 1 : 0);
                if (!value)
                    foreach (var source in _sources.Values) source.Stop();
                _signalBus.Fire(new SoundToggleSignal(value));
            }
        }

        public bool MusicEnable
        {
            get { return PlayerPrefs.GetInt(MusicKey, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(MusicKey, value ? 1 : 0);
                _signalBus.Fire(new MusicToggleSignal(value));
            }
        }

        /// <summary>
        /// Plays the sound unless sounds are off. By default a sound that is still playing starts
        /// again; with stopPrevious false it is left to finish instead.
        /// </summary>
        public void PlaySound(string soundId, bool stopPrevious = true)
        {
            if (!SoundEnable)
                return;

            if (!_sources.TryGetValue(soundId, out var source))
            {
                source = gameObject.AddComponent<AudioSource>();
                source.clip = Resources.Load<AudioClip>(SoundPath + soundId);
                _sources.Add(soundId, source);
            }

            if (source.isPlaying && !stopPrevious)
                return;

            source.Play();
        }

        public void StopSound(string soundId)
        {
            if (_sources.TryGetValue(soundId, out var source))
                source.Stop();
        }
    }
}
