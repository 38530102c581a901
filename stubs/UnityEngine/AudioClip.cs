// Stand-in for UnityEngine.AudioClip: a named blank clip with a length; no sound is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }
}
