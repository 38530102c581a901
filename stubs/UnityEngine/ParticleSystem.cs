// Stand-in for UnityEngine.ParticleSystem: nothing is emitted; it is alive from Play until its particles' lifetime has passed after Stop.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;
            internal MainModule(ParticleSystem system) { _system = system; }
            public MinMaxCurve startLifetime { get { return _system._startLifetime; } set { _system._startLifetime = value; } }
            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
        }

        private MinMaxCurve _startLifetime = 5f;
        private float _duration = 5f;
        private bool _loop;
        private float _playedAt = -1f;
        private float _stoppedAt = -1f;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return _playedAt >= 0f && _stoppedAt < 0f && (_loop || Time.time < _playedAt + _duration); } }

        public void Play() { _playedAt = Time.time; _stoppedAt = -1f; }
        /// <summary>
        /// withChildren is ignored here. In Unity, passing true also plays the child particle
        /// systems.
        /// </summary>
        public void Play(bool withChildren) { Play(); }
        public void Stop() { if (_playedAt >= 0f && _stoppedAt < 0f) _stoppedAt = Time.time; }
        public void Stop(bool withChildren) { Stop(); }
        /// <summary>
        /// Clear does nothing in this stub. Unity removes all particles the system is showing.
        /// </summary>
        public void Clear() { }

        public bool IsAlive()
        {
            if (_playedAt < 0f) return false;
            float end = _stoppedAt >= 0f ? _stoppedAt : _loop ? float.MaxValue : _playedAt + _duration;
            return Time.time < end + _startLifetime.constant;
        }

        public bool IsAlive(bool withChildren) { return IsAlive(); }
    }
}
