// Stand-in for UnityEngine.AudioSource: keeps its clip and values; playing lasts the clip's length of game time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float _playUntil = -1f;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return _playUntil >= 0f && (loop || Time.time < _playUntil); } }

        public void Play() { _playUntil = Time.time + (clip != null ? clip.length : 0f); }
        public void Stop() { _playUntil = -1f; }
        public void Pause() { _playUntil = -1f; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }
}
