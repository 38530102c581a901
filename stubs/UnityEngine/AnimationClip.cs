// Stand-in for UnityEngine.AnimationClip: a named clip with a length.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }
}
